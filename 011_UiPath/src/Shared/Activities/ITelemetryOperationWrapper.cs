using System;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// The telemetry of one run of an activity, sent once the run ends.
    /// </summary>
    public interface ITelemetryOperationWrapper
    {
        void Send();

        void SendWithException(Exception exception);
    }
}
