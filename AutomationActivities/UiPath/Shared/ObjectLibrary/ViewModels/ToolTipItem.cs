/*
 * Holds one label and value pair, shown as an entry in the linked icon's tooltip list.
 */
namespace UiPath.Shared.ObjectLibrary.ViewModels
{
    internal class ToolTipItem
    {
        public string Label { get; set; }

        public string Value { get; set; }

        public ToolTipItem(string label, string value)
        {
            Label = label;
            Value = value;
        }
    }
}
