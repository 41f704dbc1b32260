using System;
using System.Diagnostics;

namespace UiPath.UIAutomationNext.Extensions
{
    /// <summary>
    /// Writes a caught exception to the trace listeners, at the given level.
    /// </summary>
    internal static class ExceptionExtensions
    {
        public static void Trace(this Exception exception, TraceEventType level = TraceEventType.Error)
        {
            exception.Trace(null, level);
        }

        public static void Trace(this Exception exception, string prefix, TraceEventType level = TraceEventType.Error)
        {
            var message = prefix + exception;
            switch (level)
            {
                case TraceEventType.Critical:
                case TraceEventType.Error:
                    System.Diagnostics.Trace.TraceError(message);
                    break;
                case TraceEventType.Warning:
                    System.Diagnostics.Trace.TraceWarning(message);
                    break;
                default:
                    System.Diagnostics.Trace.TraceInformation(message);
                    break;
            }
        }
    }
}
