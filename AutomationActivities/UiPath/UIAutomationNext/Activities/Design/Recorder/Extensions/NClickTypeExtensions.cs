using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions
{
    internal static class NClickTypeExtensions
    {
        /// <summary>
        /// The recorder's click mode of an activity's click type.
        /// </summary>
        public static ClickMode ToClickMode(this NClickType clickType) =>
            clickType == NClickType.ClickType_DoubleClick ? ClickMode.DoubleClick : ClickMode.Click;
    }
}
