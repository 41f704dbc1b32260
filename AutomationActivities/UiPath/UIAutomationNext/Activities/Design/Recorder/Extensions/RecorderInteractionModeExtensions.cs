using System;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions
{
    /// <summary>
    /// A mode with no case here, such as a member added to RecorderInteractionMode later, throws
    /// ArgumentOutOfRangeException rather than falling back to Automatic.
    /// </summary>
    internal static class RecorderInteractionModeExtensions
    {
        /// <summary>
        /// The activities' input method of the recorder's choice.
        /// </summary>
        public static NInteractionMode ToInteractionMode(this RecorderInteractionMode mode) =>
            mode switch
            {
                RecorderInteractionMode.Auto => NInteractionMode.Automatic,
                RecorderInteractionMode.HardwareEvents => NInteractionMode.HardwareEvents,
                RecorderInteractionMode.Simulate => NInteractionMode.Simulate,
                RecorderInteractionMode.DebuggerApi => NInteractionMode.Debugger,
                RecorderInteractionMode.WindowMessages => NInteractionMode.WindowMessages,
                _ => throw new ArgumentOutOfRangeException(nameof(mode)),
            };
    }
}
