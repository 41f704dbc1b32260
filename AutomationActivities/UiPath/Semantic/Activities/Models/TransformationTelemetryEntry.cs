/*
 * Holds one transformation's key, value, command and error for telemetry.
 */
namespace UiPath.Semantic.Activities.Models;

internal class TransformationTelemetryEntry
{
    public string Key { get; init; }
    public string Value { get; init; }
    public string Command { get; init; }
    public string Error { get; init; }
}
