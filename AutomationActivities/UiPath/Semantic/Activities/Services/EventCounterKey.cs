namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// The events of the semantic services that are counted.
/// </summary>
internal enum EventCounterKey
{
    SemanticWordMatch
}
