/*
 * Holds a table cell's web element data together with its column and row position.
 */
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

internal class SAPTableCell
{
    public WebElementData Cell { get; set; }
    public int Column { get; set; }
    public int Row { get; set; }
}
