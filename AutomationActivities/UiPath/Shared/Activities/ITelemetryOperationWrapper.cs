using System;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// The telemetry of one run of an activity, sent once the run ends.
    /// </summary>
    public interface ITelemetryOperationWrapper
    {
        /// <summary>Adds a value to what the operation reports, replacing one of the same key.</summary>
        void SetCustomDataKey(string key, object value);

        void Send();

        void SendWithException(Exception exception);
    }
}
