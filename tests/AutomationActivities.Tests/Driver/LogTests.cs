using System.Collections.Generic;
using System.Linq;
using UiPath.Driver.Shared.Logger;
using Xunit;

namespace AutomationActivities.Tests.Driver
{
    public class LogTests
    {
        private class Capture : ILogWriter
        {
            public readonly List<LogEntry> Entries = new List<LogEntry>();
            public void WriteLog(LogEntry entry) { lock (Entries) Entries.Add(entry); }
        }

        [Fact]
        public void EnabledLevelFiltersEntriesAndLongMessagesAreCut()
        {
            var capture = new Capture();
            // Log is static and shared with other tests, so entries are later filtered by the
            // "log-test" prefix.
            Log.RegisterWriter(capture);
            var level = Log.EnabledLevel;
            var size = Log.MaxMessageSize;
            try
            {
                // Level and size are restored in finally, since they are process-wide.
                Log.EnabledLevel = LogLevel.Warning;
                // With a cap of 12, "log-test error, longer than the cap" is cut to "log-test
                // err".
                Log.MaxMessageSize = 12;
                // Info is below Warning and is dropped.
                Log.Info("log-test info");
                Log.Warning("log-test warning");
                Log.Error("log-test error, longer than the cap");
            }
            finally
            {
                Log.EnabledLevel = level;
                Log.MaxMessageSize = size;
            }

            List<LogEntry> mine;
            // The lock matches the writer's, since other threads may still be logging.
            lock (capture.Entries) mine = capture.Entries.Where(e => e.Message.StartsWith("log-test")).ToList();
            Assert.Equal(2, mine.Count);
            Assert.Equal(LogLevel.Warning, mine[0].Level);
            Assert.Equal(LogLevel.Error, mine[1].Level);
            Assert.Equal("log-test err", mine[1].Message);
            // FileName is the caller's file name without its extension.
            Assert.Equal("LogTests", mine[0].FileName);
        }
    }
}
