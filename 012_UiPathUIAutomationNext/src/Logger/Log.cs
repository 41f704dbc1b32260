using System.Diagnostics;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// The process-wide log, for code that has no tagged logger at hand. Messages go to the trace
    /// listeners.
    /// </summary>
    internal sealed class Log
    {
        private Log()
        {
        }

        public static Log Instance { get; } = new Log();

        public void Write(LogLevel level, string message)
        {
            Trace.WriteLine($"[{level}] {message}");
        }
    }
}
