namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What the driver tells of the columns of a table to extract: the element that holds the whole
    /// table, the metadata that extracts its pages, and whether it is a table of SAP's web UI.
    /// </summary>
    internal interface IDataScrapingMetadata
    {
        IUiNodeX NativeTableContainer { get; }

        string NativeTableMetadata { get; }

        bool IsSapWebTable { get; }
    }
}
