using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Lets the user point at a UI element at run time.
    /// </summary>
    public class IndicateOnScreen : Activity
    {
        public InArgument<bool> HidePreview { get; set; }
        public InArgument<bool> SelectScreenRegion { get; set; }
        public OutArgument<UiElement> SelectedUiElement { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
