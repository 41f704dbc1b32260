/*
 * Immutable telemetry payload for the start of an execution. It holds the source and destination
 * schemas and two flags, and can only be built through Create.
 */
namespace UiPath.Semantic.Activities.Models;

internal class StartExecutionTelemetryRequest
{
    private StartExecutionTelemetryRequest(Schema sourceSchema, Schema destinationSchema, bool isAutoHideRibbonEnabled, bool isMapperEnforced)
    {
        SourceSchema = sourceSchema;
        DestinationSchema = destinationSchema;
        IsAutoHideRibbonEnabled = isAutoHideRibbonEnabled;
        IsMapperEnforced = isMapperEnforced;
    }

    public Schema SourceSchema { get; }

    public Schema DestinationSchema { get; }

    public bool IsAutoHideRibbonEnabled { get; }
    public bool IsMapperEnforced { get; }

    /// <summary>
    /// Passes the arguments straight to the private constructor without checking any of them, so
    /// either schema may be null.
    /// </summary>
    public static StartExecutionTelemetryRequest Create(Schema sourceSchema, Schema destinationSchema, bool isAutoHideRibbonEnabled, bool isMapperEnforced) =>
        new StartExecutionTelemetryRequest(sourceSchema, destinationSchema, isAutoHideRibbonEnabled, isMapperEnforced);
}
