/*
 * Lists the kinds of extraction content; Default and UiElement carry Studio documentation link
 * keys, while Table has none.
 */
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData
{
    internal enum ExtractionContent
    {
        [DocumentationLink("table-extraction", DocumentationDomain.Studio)]
        Default,
        [DocumentationLink("ui-elements-extraction", DocumentationDomain.Studio)]
        UiElement,
        Table
    }
}
