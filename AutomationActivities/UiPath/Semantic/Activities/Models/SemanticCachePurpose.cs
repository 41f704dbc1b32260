namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// What a semantic cache of a screen is read for: finding a target in it, or a chat about it.
/// </summary>
internal enum SemanticCachePurpose
{
    Find,
    Chat
}
