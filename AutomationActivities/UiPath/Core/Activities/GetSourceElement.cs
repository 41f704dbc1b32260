using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Gives back the UI element that fired a trigger.
    /// </summary>
    public class GetSourceElement : Activity
    {
        public OutArgument<UiElement> UiElement { get; set; }
    }
}
