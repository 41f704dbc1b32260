/*
 * Default SAP WebGUI table selectors: row-insert and table templates with a {0} placeholder, and
 * row-header selectors for selection cells.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

internal class SAPWebGuiTableConfig
{
    public string[] CreateRowSelectorTemplates { get; set; } = ["<webctrl sapweb-id='{0}/*ROW_INSERT' />"];
    public string TableSelectorTemplate { get; set; } = "<webctrl sapweb-id='{0}' />";
    public string[] SelectionCellSelectors { get; set; } = ["<webctrl aria-role='rowheader' />"];
}
