using System.Diagnostics;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Logger
{
    internal static class LoggerExtensions
    {
        /// <summary>
        /// Logs the message as information at the Important level, and not at all when the level
        /// is off.
        /// </summary>
        public static void Log(this ILogger logger, string message, RuntimeLogLevel level)
        {
            if (level != RuntimeLogLevel.Off)
            {
                logger.Log(message, TraceEventType.Information);
            }
        }
    }
}
