using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath
{
    /// <summary>
    /// Writes a caught exception to the trace listeners, at the given level; turns a driver COM
    /// error into the automation's own exception. In the UiPath namespace, so that every part
    /// reaches it.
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

        /// <summary>
        /// Rethrows the driver's error as a UiAutomationException with the driver's message; the
        /// COM error stays as its inner exception, with its code.
        /// </summary>
        public static void ThrowFriendly(this COMException exception)
        {
            throw new UiAutomationException(exception.Message, exception);
        }
    }
}
