using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design
{
    /// <summary>
    /// Tells the selector editor how to edit a selector property of a type that is not a classic
    /// activity: what it selects, its parent selector and whether its variables are kept loose.
    /// </summary>
    internal interface ISelectorEditorCustomizer
    {
        bool UseLooseVariables(ModelItem modelItem, string selectorPropertyName);

        SelectorSelectionType GetSelectionType(ModelItem modelItem, string selectorPropertyName);

        InArgument<string> GetTopLevelSelector(ModelItem modelItem, string selectorPropertyName);

        bool IsTriggerSelector(ModelItem modelItem, string selectorPropertyName);

        SelectionElementPurpose GetSelectionPurpose(ModelItem modelItem, string selectorPropertyName);
    }
}
