using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Clicks a UI element.
    /// </summary>
    public class Click : TargetAsyncActivity, IAlterIfDisabledActivity
    {
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayMS { get; set; }
        /// <summary>
        /// ClickType, MouseButton, KeyModifiers and CursorMotionType are fixed in the workflow. The
        /// InArgument settings are evaluated on each run.
        /// </summary>
        public ClickType ClickType { get; set; }
        public MouseButton MouseButton { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        public InArgument<bool> SimulateClick { get; set; }
        public InArgument<bool> AlterIfDisabled { get; set; }
        public UiPath.UIAutomationNext.Enums.CursorMotionType CursorMotionType { get; set; }
        public InArgument<bool> UnblockInput { get; set; }
        /// <summary>
        /// Typed as object, so any value can be stored here.
        /// </summary>
        public object TargetApp { get; set; }
    }
}
