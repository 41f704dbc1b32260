using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;



namespace UiPath.Driver.Shared.Logger
{
    /// <summary>
    /// Provides log methods and helpers for logging.
    /// </summary>
	internal static class Log
    {
	    /// <summary>
	    /// Default cap of 10,240 characters for a message; longer messages are cut by Write.
	    /// </summary>
	    public static readonly int s_MaxMessageSize = 10 * 1024;
	 	    

        /// <summary>
        /// Options for logging
        /// </summary>
        // fix for netcore3.1 AOT compile, ref: https://github.com/dotnet/runtime/issues/43711 
		public static LogLevel EnabledLevel 
        { 
	        get; 
	        set;
        } = GetDefaultLogLevel();

		/// <summary>
		/// When set - truncate the current messages to this value
		/// </summary>
		public static int? MaxMessageSize
		{
			get;
			set;
		} = s_MaxMessageSize;

		static Log()
        {
#if NETFRAMEWORK
            // .NET Framework has no WebAssembly architecture.
            var isBrowser = false;
#else
            var isBrowser = System.Runtime.InteropServices.RuntimeInformation.OSArchitecture == System.Runtime.InteropServices.Architecture.Wasm ||
                            System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture == System.Runtime.InteropServices.Architecture.Wasm;
#endif
            // Trace and file writers are skipped on WebAssembly, where no writer is registered and
            // logging produces no output.
            if (!isBrowser)
            {
	            RegisterWriter(new TraceWriter());

				// Create the path to %LocalAppData%\UiPath\Logs\
				string logDirPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
	            var logConfig = new FileLogConfiguration
	            {
		            LogPath = Path.Combine(logDirPath, "UiPath", "Logs")
	            };
	            // The writer's file name is empty, so it falls back to the assembly name, giving
	            // daily files such as 2024-01-31_Name.log under LocalAppData\UiPath\Logs.
	            RegisterWriter(new FileLogWriter(logConfig));
            }
        }

        private static LogLevel GetDefaultLogLevel()
        {
	        return GetLogLevelFromEnvVar();
        }

        /// <summary>
        /// Checks if logging is enabled or not.
        /// </summary>
        /// <returns>Returns <c>True</c> if <c>EnabledLevel</c> is not <c>Off</c>.
        /// For more details see <c>LogLevel</c>.</returns>
        public static bool IsLoggingEnabled()
        {
            // The level methods compare with >=, so the enum order matters: Off must be the lowest
            // value, and each level also lets through all lower ones.
            return EnabledLevel != LogLevel.Off;
        }

        private static readonly List<ILogWriter> s_logWriters = new List<ILogWriter>();

        #region Public Methods

        /// <summary>
        /// Registers a writer for <c>Log</c> messages.
        /// </summary>
        /// <param name="writer">Indicates a writer. For more information see <c>ILogWriter</c></param>
        /// <seealso cref="ILogWriter"/>
        public static void RegisterWriter(ILogWriter writer)
        {
            // The list has no lock; registering while another thread logs may throw during the
            // loop in Write.
            s_logWriters.Add(writer);
        }

        /// <summary>
        /// Logs an informative message.
        /// </summary>
        /// <param name="message">Message that will be logged.</param>
        /// <param name="filePath">File that logging was done from.</param>
        /// <param name="lineNumber">Line number that logging was done from.</param>
        /// <param name="memberName">Method that logging was done from.</param>
        internal static void Info(string message,
                                [CallerFilePath] string? filePath = "",
                                [CallerLineNumber] int lineNumber = 0,
                                [CallerMemberName] string memberName = "")
        {
            // The level is tested before the entry is built, so a disabled level costs only the
            // comparison.
            if (EnabledLevel >= LogLevel.Info)
            {
                var entry = new LogEntry
                {
                    Level = LogLevel.Info,
                    Message = message,
                    FileName = GetFileName(filePath),
                    LineNumber = lineNumber,
                    MemberName = memberName,
                };

                Write(entry);
            }
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="message">Message that will be logged.</param>
        /// <param name="filePath">File that logging was done from.</param>
        /// <param name="lineNumber">Line number that logging was done from.</param>
        /// <param name="memberName">Method that logging was done from.</param>
        internal static void Warning(string message,
                                    [CallerFilePath] string? filePath = "",
                                    [CallerLineNumber] int lineNumber = 0,
                                    [CallerMemberName] string memberName = "")
        {
            if (EnabledLevel >= LogLevel.Warning)
            {
                var entry = new LogEntry
                {
                    Level = LogLevel.Warning,
                    Message = message,
                    FileName = GetFileName(filePath),
                    LineNumber = lineNumber,
                    MemberName = memberName,
                };

                Write(entry);
            }
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="message">Message that will be logged.</param>
        /// <param name="filePath">File that logging was done from.</param>
        /// <param name="lineNumber">Line number that logging was done from.</param>
        /// <param name="memberName">Method that logging was done from.</param>
        internal static void Error(string message,
                                    [CallerFilePath] string? filePath = "",
                                    [CallerLineNumber] int lineNumber = 0,
                                    [CallerMemberName] string memberName = "")
        {
            if (EnabledLevel >= LogLevel.Error)
            {
                var entry = new LogEntry
                {
                    Level = LogLevel.Error,
                    Message = message,
                    FileName = GetFileName(filePath),
                    LineNumber = lineNumber,
                    MemberName = memberName,
                };

                Write(entry);
            }
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="message">Message that will be logged.</param>
        /// <param name="filePath">File that logging was done from.</param>
        /// <param name="lineNumber">Line number that logging was done from.</param>
        /// <param name="memberName">Method that logging was done from.</param>
        internal static void Debug(string message,
                                  [CallerFilePath] string? filePath = "",
                                  [CallerLineNumber] int lineNumber = 0,
                                  [CallerMemberName] string memberName = "")
        {
            if (EnabledLevel >= LogLevel.Debug)
            {
                var entry = new LogEntry
                {
                    Level = LogLevel.Debug,
                    Message = message,
                    FileName = GetFileName(filePath),
                    LineNumber = lineNumber,
                    MemberName = memberName,
                };

                Write(entry);
            }
        }

        /// <summary>
        /// Logs a verbose message.
        /// </summary>
        /// <param name="message">Message that will be logged.</param>
        /// <param name="filePath">File that logging was done from.</param>
        /// <param name="lineNumber">Line number that logging was done from.</param>
        /// <param name="memberName">Method that logging was done from.</param>
        internal static void Verbose(string message,
                                    [CallerFilePath] string? filePath = "",
                                    [CallerLineNumber] int lineNumber = 0,
                                    [CallerMemberName] string memberName = "")
        {
            if (EnabledLevel >= LogLevel.Verbose)
            {
                var entry = new LogEntry
                {
                    Level = LogLevel.Verbose,
                    Message = message,
                    FileName = GetFileName(filePath),
                    LineNumber = lineNumber,
                    MemberName = memberName,
                };

                Write(entry);
            }
        }

        #endregion

        #region Private methods

        private static void Write(LogEntry entry)
        {
            // The timestamp is local time at write, not when the caller built the message.
            entry.Timestamp = DateTime.Now;

            entry.FileName ??= "??";
            entry.MemberName ??= "??";

            if (entry.Message != null)
            {
                if (MaxMessageSize.HasValue)
                {
                    // The cut counts UTF-16 characters, so a surrogate pair at the boundary can be
                    // split.
                    if (entry.Message.Length > MaxMessageSize.Value)
                    {
                        entry.Message = entry.Message.Substring(0, MaxMessageSize.Value); ;
                    }
                }
            }

            for (int i = 0; i < s_logWriters.Count; i++)
            {
                var writer = s_logWriters[i];
                // A throwing writer stops later writers for this entry and the exception reaches
                // the caller.
                writer.WriteLog(entry);
            }
        }

        private static string GetFileName(string? filePath)
        {
            if (filePath == null)
            {
                return "??";
            }

            // Backslashes are normalised first so Windows caller paths also reduce to a bare file
            // name on other platforms.
            return Path.GetFileNameWithoutExtension(filePath.Replace('\\', Path.DirectorySeparatorChar));
        }

        private static LogLevel GetLogLevelFromEnvVar()
        {
	        try
	        {
		        var s = Environment.GetEnvironmentVariable("UIPATH_LOG_LEVEL");
		        if (string.IsNullOrEmpty(s))
		        {
			        // Logging is off unless the variable is set; any non-empty value, whatever its
			        // text, turns on every level.
			        return LogLevel.Off;
		        }

		        return LogLevel.Verbose;

	        }
	        catch (Exception)
	        {
		        return LogLevel.Off;
	        }
        }

        #endregion
    }
}
