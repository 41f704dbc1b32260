using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// Reports a run of an activity, with how long it took and how it ended, to the trace listeners.
    /// </summary>
    internal class TelemetryOperationWrapper : ITelemetryOperationWrapper
    {
        private readonly string _operationName;
        /// <summary>
        /// Started at construction, so the reported time runs from creating the wrapper to sending.
        /// </summary>
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        /// <summary>
        /// Services may add data from several threads at once.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _customData = new();

        public TelemetryOperationWrapper(string operationName)
        {
            _operationName = operationName;
        }

        public void SetCustomDataKey(string key, object value) => _customData[key] = value;

        public void Send() =>
            Trace.TraceInformation($"{_operationName} succeeded in {_stopwatch.ElapsedMilliseconds} ms{CustomData()}");

        /// <summary>
        /// A null exception is still reported, with an empty type name and message.
        /// </summary>
        public void SendWithException(Exception exception) =>
            Trace.TraceWarning($"{_operationName} failed in {_stopwatch.ElapsedMilliseconds} ms: {exception?.GetType().Name}: {exception?.Message}{CustomData()}");

        /// <summary>
        /// Keys are sorted, so the same data always prints the same way, such as " (a=1, b=2)";
        /// nothing is added when there is no data.
        /// </summary>
        private string CustomData() =>
            _customData.IsEmpty ? string.Empty : " (" + string.Join(", ", _customData.OrderBy(d => d.Key).Select(d => d.Key + "=" + d.Value)) + ")";
    }
}
