/*
 * Plain data holder for one cell: its text value, its pattern and type, and flags for whether it
 * holds a formula or an error.
 */
namespace UiPath.Semantic.Activities.Services.GoogleSheets.Models
{
    internal class CellInfo
    {
        public string Value { get; set; }
        public string Pattern { get; set; }
        public string Type { get; set; }
        public bool IsFormula { get; set; }
        public bool HasError { get; set; }
    }
}
