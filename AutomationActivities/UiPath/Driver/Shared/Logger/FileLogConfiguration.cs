using System.IO;



namespace UiPath.Driver.Shared.Logger
{
    /// <summary>
    /// Class that holds details about how the file logger should
    /// create and maintain the log file.
    /// </summary>
    internal class FileLogConfiguration
    {
		/// <summary>
		/// Name of the log file you wish to write to in this pattern - name.log
		/// </summary>
		public string FileName { get; set; } = string.Empty;

        /// <summary>
        /// Path of the directory that you wish to have the log file created in.
        /// </summary>
        public string LogPath { get; set; } = string.Empty;
	 	
    }
}
