using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Models
{
    /// <summary>
    /// A scope found in the workflow: its model item, and the card when the scope is one; any other
    /// UI automation scope is external.
    /// </summary>
    internal class UIAutomationScopeData : IUIAutomationScopeData
    {
        public UIAutomationScopeData(ModelItem modelItem)
        {
            ModelItem = modelItem;
            ApplicationCard = modelItem?.GetCurrentValue() as NApplicationCard;
            IsExternal = ApplicationCard == null;
        }

        public ModelItem ModelItem { get; }

        public NApplicationCard ApplicationCard { get; }

        public bool IsExternal { get; }

        public string ExternalScopeError { get; init; }
    }
}
