/*
 * Lists items, the selected item, and whether a selection can be made.
 */
using System.Collections.Generic;
namespace UiPath.UIAutomationNext.Contracts
{
    internal interface ISelectItemInfo
    {
        IEnumerable<string> Items { get; }
        string SelectedItem { get; }
        bool IsSelectionPossible { get; }
    }
}
