using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Clicks a picture on a SAP screen.
    /// </summary>
    public class ClickPictureOnScreen : TargetAsyncActivity
    {
        public ClickType ClickType { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        /// <summary>
        /// Offsets of the click from the picture's point.
        /// </summary>
        public InArgument<int> PictureOffsetX { get; set; }
        public InArgument<int> PictureOffsetY { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        /// <summary>
        /// Only this delay and DelayBefore apply; both are whole numbers.
        /// </summary>
        public InArgument<int> DelayMS { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
