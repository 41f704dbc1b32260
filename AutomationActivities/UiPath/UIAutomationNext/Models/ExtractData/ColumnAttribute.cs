namespace UiPath.UIAutomationNext.Models.ExtractData
{
    /// <summary>
    /// An attribute read from the elements of an extracted column: its name and the name the
    /// extracted data refers to it by.
    /// </summary>
    internal class ColumnAttribute
    {
        public string Name { get; set; }

        public string ReferenceName { get; set; }
    }
}
