using System.Activities.Presentation.Model;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors.Customizers
{
    /// <summary>
    /// The selector of an anchor: picked as an anchor next to its target.
    /// </summary>
    internal class SelectorEditorAnchorCustomizer : SelectorEditorCustomizerBase
    {
        public override SelectorSelectionType GetSelectionType(ModelItem modelItem, string selectorPropertyName) => SelectorSelectionType.Anchor;
    }
}
