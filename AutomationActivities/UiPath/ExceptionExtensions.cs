using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.Activities.RuntimeGovernance;
using UiPath.UIAutomationNext.Models;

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
        public static TelemetryException ToTelemetryException(this Exception exception) =>
            exception == null ? null : new TelemetryException { Message = exception.Message };

        /// <summary>
        /// The runtime governance refused what the activity was about to do.
        /// </summary>
        public static bool IsRuntimeGovernanceException(this Exception exception) =>
            exception is RuntimeGovernanceException || exception?.InnerException is RuntimeGovernanceException;

        /// <summary>
        /// The exception must reach the runtime: continue-on-error is off, or the governance refused the activity.
        /// </summary>
        public static bool IsRuntimeThrowable(this Exception exception, bool continueOnError) =>
            !continueOnError || exception.IsRuntimeGovernanceException();
    }
}
