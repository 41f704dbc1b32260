using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Moves the mouse over a UI element.
    /// </summary>
    public class Hover : TargetAsyncActivity
    {
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayMS { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        public InArgument<bool> SimulateHover { get; set; }
        /// <summary>
        /// A plain value fixed at design time, unlike the delays and flags beside it.
        /// </summary>
        public UiPath.UIAutomationNext.Enums.CursorMotionType CursorMotionType { get; set; }
    }
}
