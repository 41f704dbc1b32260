using System;
using System.Diagnostics;



namespace UiPath.Driver.Shared.Logger
{
    /// <summary>
    /// A class that has default implementation for logging messages to Trace.
    /// </summary>
    internal class TraceWriter : ILogWriter
    {
        #region Public Methods

        /// <summary>
        /// Writes log entries to Visual Studio Debug output.
        /// </summary>
        /// <param name="entry">Details about the log entry.</param>
        public void WriteLog(LogEntry entry)
        {
            // Trace output carries no timestamp or process id, unlike the file and console forms.
            string logString = entry.GetFormattedString(false);
            
            switch (entry.Level)
            {
                case LogLevel.Info:
                    Trace.TraceInformation(logString);
                    break;
                case LogLevel.Warning:
                    Trace.TraceWarning(logString);
                    break;
                case LogLevel.Error:
                    Trace.TraceError(logString);
                    break;
                case LogLevel.Debug:
                    Trace.TraceInformation(logString);
                    break;
                case LogLevel.Verbose:
                    Trace.TraceInformation(logString);
                    break;
                default:
                    // Off, or any other level, throws; Log never sends Off entries, but a direct
                    // caller would get the exception.
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion Public Methods
    }
}
