using System.Diagnostics;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// Creates the tagged loggers of the activities. Their messages go to the given handler, by
    /// default to the trace listeners.
    /// </summary>
    internal class TaggedLoggerFactory : ITaggedLoggerFactory
    {
        private readonly LogLevel _level;
        private readonly LogWriteHandler _handler;

        public TaggedLoggerFactory(LogLevel level = LogLevel.Info, LogWriteHandler handler = null)
        {
            _level = level;
            _handler = handler ?? WriteToTrace;
        }

        public ITaggedLogger Create(string tag) => new TaggedLogger(tag, _level, _handler);

        public ITaggedLogger Create<T>() => Create(typeof(T));

        /// <summary>
        /// Uses Type.Name without the namespace; a generic type keeps its arity suffix, e.g.
        /// "List`1".
        /// </summary>
        public ITaggedLogger Create(System.Type type) => Create(type.Name);

        public bool TryCreate(string tag, out ITaggedLogger logger)
        {
            // Only Off makes TryCreate fail; any other level gives a logger.
            logger = _level == LogLevel.Off ? null : Create(tag);
            return logger != null;
        }

        private static void WriteToTrace(LogLevel level, string message, string filePath, string memberName, int lineNumber)
        {
            var text = $"{message} ({memberName}:{lineNumber})";
            switch (level)
            {
                case LogLevel.Error:
                    Trace.TraceError(text);
                    break;
                case LogLevel.Warning:
                    Trace.TraceWarning(text);
                    break;
                default:
                    Trace.TraceInformation(text);
                    break;
            }
        }
    }
}
