using System;
using System.Diagnostics;
using System.Reflection;



namespace UiPath.Driver.Shared.Logger
{
    /// <summary>
    /// Provides extensions to <c>LogEntry</c>.
    /// </summary>
    internal static class LogEntryExtensions
    {
        #region Private Static Fields

        /// <summary>
        /// Process id and version are read once per process and reused for every entry.
        /// </summary>
        private static string CurrentProcessId = $"[{Process.GetCurrentProcess().Id}]";
        private static string LogVersion = Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? string.Empty;

        #endregion Private Static Fields        

        #region Internal Methods

        /// <summary>
        /// Gets the logging message that it separated section by section and returns the final string.
        /// The timestamp and process id section can be omitted according to the input bool.
        /// </summary>
        /// <param name="entry">Describes a log entry.</param>
        /// <param name="addTimestampAndPid">Adds timestamp and processId to the beginning of log which is equal to the old APIs default behaviour.</param>
        /// <returns>Returns a message <c>String</c>.</returns>
        public static string GetFormattedString(this LogEntry entry, bool addTimestampAndPid)
        {
            string pid = CurrentProcessId;
            // The thread id is that of the thread formatting the entry, which is the logging
            // thread since writers run synchronously.
            string tid = $"{{{Environment.CurrentManagedThreadId}}}";
            string logLevel = $"[{GetLogLevelPrefix(entry.Level)}]";
            string timeStamp = $"[{GetTimestamp(entry)}]";
            string pidAndTimestamp =
                addTimestampAndPid
                   ? $"{timeStamp}{pid}"
                   : string.Empty;
            string iteration = $"[({LogVersion}) {entry.FileName}.cs:{entry.LineNumber}]";

            string bigMessage = $"{pidAndTimestamp}{tid}{logLevel}" +
                                $"{iteration}" +
                                $"[{entry.MemberName}]" +
                                $" {entry.Message}";
            return bigMessage;
        }

        /// <summary>
        /// Returns the formatted string of the timestamp of the log message entry.
        /// </summary>
        /// <param name="entry">Describes a log entry.</param>
        /// <returns>The formatted time string</returns>
        public static string GetTimestamp(this LogEntry entry)
        {
            return $"{entry.Timestamp:HH:mm:ss.fff}";
        }

        /// <summary>
        /// Converts log levels to a user friendly string.
        /// </summary>
        /// <param name="logLevel">Indicates the <c>LogLevel</c>.</param>
        /// <returns>Log level as <c>String</c>.</returns>
        public static string GetLogLevelPrefix(LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Off:
                    return string.Empty;
                case LogLevel.Error:
                    return "E";
                case LogLevel.Warning:
                    return "W";
                case LogLevel.Info:
                    return "I";
                case LogLevel.Debug:
                    return "D";
                case LogLevel.Verbose:
                    return "V";
            }
            // Values outside the named levels are printed by their enum text or number.
            return logLevel.ToString();
        }

        #endregion Internal Methods

    }
}
