using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Gives back the UI element that fired the trigger scope.
    /// </summary>
    public class GetSourceElementV2 : Activity
    {
        public InArgument<EventInfo> EventInfo { get; set; }
        public OutArgument<UiElement> UiElement { get; set; }
    }
}
