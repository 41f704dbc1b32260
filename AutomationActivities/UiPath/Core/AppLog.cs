using System.Diagnostics;

namespace UiPath.Core
{
    /// <summary>
    /// The log of the classic activities and their designers, written to the trace.
    /// </summary>
    public class AppLog
    {
        public static AppLog Instance { get; } = new AppLog();

        public void Info(string message)
        {
            Trace.TraceInformation(message);
        }
    }
}
