using System;
using System.Diagnostics;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// Reports a run of an activity, with how long it took and how it ended, to the trace listeners.
    /// </summary>
    internal class TelemetryOperationWrapper : ITelemetryOperationWrapper
    {
        private readonly string _operationName;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public TelemetryOperationWrapper(string operationName)
        {
            _operationName = operationName;
        }

        public void Send() =>
            Trace.TraceInformation($"{_operationName} succeeded in {_stopwatch.ElapsedMilliseconds} ms");

        public void SendWithException(Exception exception) =>
            Trace.TraceWarning($"{_operationName} failed in {_stopwatch.ElapsedMilliseconds} ms: {exception?.GetType().Name}: {exception?.Message}");
    }
}
