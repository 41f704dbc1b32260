using System.Collections.Generic;
using System.Diagnostics;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// Times from its creation (or the last Start) and each step from its StepStart. A StepEnd
    /// without a matching StepStart reports the time since Start.
    /// </summary>
    internal class PerformanceLogger : TaggedLogger, IPerformanceLogger
    {
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private readonly Dictionary<string, long> _stepStarts = new Dictionary<string, long>();

        public PerformanceLogger(string tag, LogLevel level, LogWriteHandler handler) : base(tag, level, handler)
        {
        }

        public long ElapsedMilliseconds => _stopwatch.ElapsedMilliseconds;

        public void Start()
        {
            _stepStarts.Clear();
            _stopwatch.Restart();
        }

        public void StepStart(string step = null)
        {
            _stepStarts[step ?? string.Empty] = _stopwatch.ElapsedMilliseconds;
            Debug?.Write($"{step} START");
        }

        public void StepEnd(string step = null, string details = null)
        {
            var key = step ?? string.Empty;
            _stepStarts.TryGetValue(key, out var start);
            _stepStarts.Remove(key);
            var text = details is null ? string.Empty : $" {details}";
            Debug?.Write($"{step ?? "END"} took {_stopwatch.ElapsedMilliseconds - start} ms{text}");
        }
    }
}
