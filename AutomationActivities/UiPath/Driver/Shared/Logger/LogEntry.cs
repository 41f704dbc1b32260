#nullable disable
using System;

namespace UiPath.Driver.Shared.Logger
{
    /// <summary>
    /// Details about a log entry to be written by an <c>ILogWriter</c>.
    /// </summary>
    internal struct LogEntry
    {
        /// <summary>
        /// Timestamp of the log entry.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Log level of the log entry.
        /// </summary>
        public LogLevel Level { get; set; }

        /// <summary>
        /// Log entry message.
        /// </summary>
        public string? Message { get; set; }

        /// <summary>
        /// File name that the log entry was logged from.
        /// </summary>
        public string? FileName { get; set; }

        /// <summary>
        /// Line number that the log entry was logged from.
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// Member(Method) name that the log entry was logged from.
        /// </summary>
        public string? MemberName { get; set; }
    }
}
