using System;
using System.IO;
using System.Reflection;



namespace UiPath.Driver.Shared.Logger
{
    /// <summary>
    /// A class that has default implementation for logging messages to a file.
    /// </summary>
    internal class FileLogWriter : ILogWriter
    {
        private FileLogConfiguration _fileLogConfig;

        #region Constructors

        public FileLogWriter() : this(new FileLogConfiguration())
        {

        }
		
		private string _fullLogPath = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <c>FileLogWriter</c> class.
		/// </summary>
		/// <param name="fileLogConfig">File log configuration options.</param>
		public FileLogWriter(FileLogConfiguration fileLogConfig)
        {
			_fileLogConfig = fileLogConfig;

			// Sanity checks first
			try
			{
				// The configuration object is changed in place, so the caller sees the filled-in
				// defaults.
				if (string.IsNullOrWhiteSpace(_fileLogConfig.FileName))
				{
					_fileLogConfig.FileName = Assembly.GetExecutingAssembly().GetName().Name ?? string.Empty;
				}
				if (string.IsNullOrEmpty(_fileLogConfig.LogPath))
				{
					// By default - log to temp
					_fileLogConfig.LogPath = Path.GetTempPath();
				}

                _fullLogPath = Path.GetFullPath(_fileLogConfig.LogPath);

                if (!Directory.Exists(_fullLogPath))
                {
                    // Just make sure the directory exists at this point.
                    Directory.CreateDirectory(_fullLogPath);
                }
			}
			catch (Exception)
			{
			}

        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Writes log entries for file logging.
        /// </summary>
        /// <param name="entry">Details about the log entry.</param>
        public void WriteLog(LogEntry entry)
        {
            // The file is opened and closed for every entry; this keeps no handle held but costs
            // one open per line.
            try
            {
                using StreamWriter logWriter = new StreamWriter(GetLogStream(), System.Text.Encoding.UTF8);

                logWriter.WriteLine(entry.GetFormattedString(true));
            }
            catch (Exception)
            {
            }
        }

        #endregion Public Methods
        #region Private methods


        private string GetLogFileName()
        {
			// The date is taken on each write, so a new file begins at local midnight.
			string fileName = $"{DateTime.Now:yyyy-MM-dd}_{_fileLogConfig.FileName}.log";
            return Path.Combine(_fullLogPath, fileName);
        }

        private FileStream GetLogStream()
        {
            return new FileStream(GetLogFileName(), FileMode.Append, FileAccess.Write);
        }

        #endregion Private Methods
        
    }
}
