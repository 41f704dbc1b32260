/*
 * Writes each log entry to the console as one line. Each line starts with the timestamp and
 * process id, and errors and warnings get their own colors.
 */
using System;

namespace UiPath.Driver.Shared.Logger
{
    /// <summary>
    /// A class that has default implementation for logging messages to console.
    /// </summary>
    internal class ConsoleLogWriter : ILogWriter
    {
        #region Public Methods

        /// <summary>
        /// Writes log entries.
        /// </summary>
        /// <param name="entry">Details about the log entry.</param>
        public void WriteLog(LogEntry entry)
        {
            // Passing true makes the formatted line begin with the time of day and the bracketed
            // process id, ahead of the thread id and the level letter.
            string logString = entry.GetFormattedString(true);

            switch (entry.Level)
            {
                case LogLevel.Error:
                    WriteWithColor(logString, ConsoleColor.Red);
                    break;
                case LogLevel.Warning:
                    WriteWithColor(logString, ConsoleColor.Yellow);
                    break;
                case LogLevel.Info:
                case LogLevel.Debug:
                case LogLevel.Verbose:
                    Console.WriteLine(logString);
                    break;
                // Off, and any value not listed here, prints nothing.
                case LogLevel.Off:
                default:
                    break;
            }
        }
        #endregion Public Methods

        #region Private Methods
        private static void WriteWithColor(string message, ConsoleColor color)
        {
            Console.ForegroundColor = color;
            Console.WriteLine(message);
            // The color is set to white afterwards rather than back to whatever it was before the
            // call.
            Console.ForegroundColor = ConsoleColor.White;
        }
        #endregion Private Methods
    }
}
