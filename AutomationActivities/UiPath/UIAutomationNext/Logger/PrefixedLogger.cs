using System.Diagnostics;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// Writes to another logger with a prefix before each message, to tell apart the messages of
    /// one part of a run.
    /// </summary>
    internal class PrefixedLogger : ILogger
    {
        private readonly ILogger _logger;
        private readonly string _prefix;

        public PrefixedLogger(ILogger logger, string prefix)
        {
            _logger = logger;
            _prefix = prefix;
        }

        public void Log(string message, TraceEventType eventType = TraceEventType.Verbose) => _logger.Log(_prefix + message, eventType);
    }
}
