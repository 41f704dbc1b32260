using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// Reports an error of the driver during a pick to the trace, to the user, or to both.
    /// </summary>
    internal static class DriverErrorHandler
    {
        public static void Handle(IProgressCallback callback, Severity severity, string message, LogMessageType type)
        {
            if (type != LogMessageType.Message)
            {
                System.Diagnostics.Trace.TraceWarning(message);
            }
            if (type != LogMessageType.Log && callback != null)
            {
                TaskExtensions.DoNotAwait(severity == Severity.Error ? callback.ShowErrorAsync(message) : callback.ShowMessageAsync(message, MessageLevel.Warning));
            }
        }
    }
}
