namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Why a node failed validation; None when it did not.
    /// </summary>
    internal enum NodeValidationError
    {
        None,
        FailedToInitialize
    }
}
