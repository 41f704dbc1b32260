using System.Runtime.CompilerServices;

namespace UiPath.UIAutomationNext.Logger
{
    internal class TaggedLogger : ITaggedLogger
    {
        protected readonly string Tag;
        protected readonly LogLevel Level;
        protected readonly LogWriteHandler Handler;

        public TaggedLogger(string tag, LogLevel level, LogWriteHandler handler)
        {
            Tag = tag;
            Level = level;
            Handler = handler;
            // Each writer is made once here. One whose level is above the logger's in value stays
            // null for the logger's whole life.
            Error = CreateWriter(LogLevel.Error);
            Warning = CreateWriter(LogLevel.Warning);
            Info = CreateWriter(LogLevel.Info);
            Debug = CreateWriter(LogLevel.Debug);
            Verbose = CreateWriter(LogLevel.Verbose);
        }

        public LogWriter Error { get; }
        public LogWriter Warning { get; }
        public LogWriter Info { get; }
        public LogWriter Debug { get; }
        public LogWriter Verbose { get; }

        public IPerformanceLogger GetPerformanceLogger([CallerMemberName] string name = "")
        {
            // Each call gives a new timer tagged "Tag.name", e.g. "Click.Execute", sharing this
            // level and handler.
            return new PerformanceLogger($"{Tag}.{name}", Level, Handler);
        }

        private LogWriter CreateWriter(LogLevel level) => level <= Level ? new LogWriter(level, Tag, Handler) : null;
    }
}
