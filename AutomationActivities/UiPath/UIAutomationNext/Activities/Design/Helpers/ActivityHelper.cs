using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.PropertySettings;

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

        /// <summary>
        /// A Type Into that the recorder inserts starts with the project's design settings: how it
        /// clicks before typing and whether it empties the field.
        /// </summary>
        public static void SetTypeIntoDefaults(ModelItem modelItem)
        {
            ProjectSettings.TryGetValue(Property.ClickBeforeMode, out var clickBeforeMode);
            modelItem.SetInArgumentValue(nameof(NTypeInto.ClickBeforeMode), clickBeforeMode);
            ProjectSettings.TryGetValue(Property.EmptyFieldMode, out var emptyFieldMode);
            modelItem.SetInArgumentValue(nameof(NTypeInto.EmptyFieldMode), emptyFieldMode);
        }
    }
}
