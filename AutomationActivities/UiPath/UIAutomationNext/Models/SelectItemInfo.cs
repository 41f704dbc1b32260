using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The items of a list or combo box as the driver reads them, and the selected one; an element
    /// with items can have one selected.
    /// </summary>
    internal class SelectItemInfo : ISelectItemInfo
    {
        public SelectItemInfo(IEnumerable<string> items, string selectedItem)
        {
            Items = items;
            SelectedItem = selectedItem;
        }

        public IEnumerable<string> Items { get; }

        public string SelectedItem { get; }

        public bool IsSelectionPossible => true;
    }
}
