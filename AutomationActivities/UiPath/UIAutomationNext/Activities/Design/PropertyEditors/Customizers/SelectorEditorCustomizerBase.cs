using System.Activities;
using System.Activities.Presentation.Model;
using System.Linq;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors.Customizers
{
    /// <summary>
    /// What the selectors of the UI automation activities share in the selector editor: they keep
    /// their variables inline as {{name}}, are relative to the application of the card that holds
    /// them, and are trigger selectors inside a trigger.
    /// </summary>
    internal abstract class SelectorEditorCustomizerBase : ISelectorEditorCustomizer
    {
        public bool UseLooseVariables(ModelItem modelItem, string selectorPropertyName) => true;

        public virtual SelectorSelectionType GetSelectionType(ModelItem modelItem, string selectorPropertyName) => SelectorSelectionType.Element;

        /// <summary>
        /// The selector of the application of the nearest card above the item.
        /// </summary>
        public virtual InArgument<string> GetTopLevelSelector(ModelItem modelItem, string selectorPropertyName)
        {
            var card = Ancestors(modelItem).FirstOrDefault(p => p.Properties["TargetApp"]?.Value != null);
            return card?.Properties["TargetApp"].Value.Properties["Selector"]?.ComputedValue as InArgument<string>;
        }

        public bool IsTriggerSelector(ModelItem modelItem, string selectorPropertyName) =>
            Ancestors(modelItem).Any(p => typeof(ITriggerBase).IsAssignableFrom(p.ItemType));

        public virtual SelectionElementPurpose GetSelectionPurpose(ModelItem modelItem, string selectorPropertyName) => SelectionElementPurpose.Default;

        private static System.Collections.Generic.IEnumerable<ModelItem> Ancestors(ModelItem modelItem)
        {
            for (var parent = modelItem?.Parent; parent != null; parent = parent.Parent)
                yield return parent;
        }
    }
}
