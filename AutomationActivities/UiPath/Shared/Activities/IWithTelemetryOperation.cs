namespace UiPath.Shared.Activities
{
    /// <summary>
    /// An activity that reports its runs, so that the services it calls can add to the report.
    /// </summary>
    public interface IWithTelemetryOperation
    {
        ITelemetryOperationWrapper GetTelemetryOperation();
    }
}
