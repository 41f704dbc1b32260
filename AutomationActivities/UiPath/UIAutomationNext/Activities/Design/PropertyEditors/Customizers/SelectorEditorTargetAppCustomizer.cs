using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors.Customizers
{
    /// <summary>
    /// The selector of an application: a top-level window, with no selector above it.
    /// </summary>
    internal class SelectorEditorTargetAppCustomizer : SelectorEditorCustomizerBase
    {
        public override InArgument<string> GetTopLevelSelector(ModelItem modelItem, string selectorPropertyName) => null;

        public override SelectionElementPurpose GetSelectionPurpose(ModelItem modelItem, string selectorPropertyName) => SelectionElementPurpose.WindowOnly;
    }
}
