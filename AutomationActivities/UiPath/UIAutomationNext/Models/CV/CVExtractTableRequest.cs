namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// A detected table to read, whether its first row names the columns, whether empty rows are
    /// dropped, and whether the detected elements may fill cells that have no words.
    /// </summary>
    internal class CVExtractTableRequest
    {
        public CvTableData Table { get; set; }

        public bool AddHeaders { get; set; }

        public bool IgnoreEmptyRows { get; set; }

        public bool CanUseComputerVisionElementData { get; set; }
    }
}
