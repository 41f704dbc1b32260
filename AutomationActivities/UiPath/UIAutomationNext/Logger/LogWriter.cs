using System.Runtime.CompilerServices;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// Writes the messages of one level of a tagged logger. A logger hands out no writer for a
    /// disabled level, so callers write through `logger.Debug?.Write(...)`.
    /// </summary>
    internal sealed class LogWriter
    {
        private readonly LogLevel _level;
        private readonly string _tag;
        private readonly LogWriteHandler _handler;

        public LogWriter(LogLevel level, string tag, LogWriteHandler handler)
        {
            _level = level;
            _tag = tag;
            _handler = handler;
        }

        public void Write(string message, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0)
        {
            _handler(_level, $"[{_tag}] {message}", filePath, memberName, lineNumber);
        }
    }
}
