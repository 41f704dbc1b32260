using System;

namespace UiPath.Driver.Shared.Logger
{
	/// <summary>
	/// A class that supports scope logging with a using logic.
	/// </summary>
	internal class LogScope : IDisposable
    {
        /// <summary>
        /// The constructor of LogScope which logs entries and indents the messages.
        /// </summary>
        /// <param name="scope">Name of the scope for entre</param>
        /// <param name="enablePerformance">Option for measuring the time spent for the given scope</param>
        public LogScope(string scope, bool enablePerformance = false)
		{
		}

		/// <summary>
		/// Dispose method which logs exit and unindents it.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
