/*
 * Optional overrides for a UI task: model name, service URL, iteration cap and timeout.
 */
namespace UiPath.Semantic.Activities.Models;

internal record UITaskCustomConfig
{
    public string ModelName { get; init; }

    public string ServiceURL { get; init; }

    public int MaxIterations { get; init; }

    public double Timeout { get; init; }
}
