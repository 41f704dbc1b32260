using System.Diagnostics;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// The process-wide log, for code that has no tagged logger at hand. Until it is started the
    /// messages go to the trace listeners; once started, to the writers registered on it.
    /// </summary>
    internal sealed class Log
    {
        private readonly List<Action<string>> _writers = new List<Action<string>>();
        private object _sync;
        private bool _started;

        private Log()
        {
        }

        public static Log Instance { get; } = new Log();

        public Log RegisterDebugLogger()
        {
            _writers.Add(message => Debug.WriteLine(message));
            return this;
        }

        public Log RegisterTraceLogger()
        {
            _writers.Add(message => Trace.WriteLine(message));
            return this;
        }

        /// <summary>
        /// Messages written from several threads reach the writers one at a time.
        /// </summary>
        public Log RegisterSyncProcessor()
        {
            _sync = new object();
            return this;
        }

        public void Start()
        {
            _started = true;
        }

        public void Write(LogLevel level, string message)
        {
            var line = $"[{level}] {message}";
            if (!_started)
            {
                Trace.WriteLine(line);
                return;
            }

            if (_sync == null)
            {
                WriteToAll(line);
                return;
            }

            lock (_sync)
            {
                WriteToAll(line);
            }
        }

        private void WriteToAll(string line)
        {
            foreach (var writer in _writers)
            {
                writer(line);
            }
        }
    }
}
