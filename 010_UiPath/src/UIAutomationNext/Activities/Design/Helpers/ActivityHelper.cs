using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Helpers
{
    internal static class ActivityHelper
    {
        /// <summary>
        /// The agent a new UI task gets from the application card it is placed in: the browser agent
        /// in a browser's card, the multimodal agent in any other; null outside a card.
        /// </summary>
        public static NUITaskAgentType? GetDefaultAgentType(ModelItem modelItem)
        {
            var appCard = modelItem.GetParent(m => m.GetCurrentValue() is NApplicationCard);
            if (appCard is null)
                return null;
            return appCard.GetAppCardTargetApp()?.Url != null ? NUITaskAgentType.Browser : NUITaskAgentType.MultimodalAgent;
        }
    }
}
