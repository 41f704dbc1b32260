namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// An element match that carries the UI node it was found on.
/// </summary>
internal interface IUiNodeElementMatch : UiPath.Shared.Anchor2.ElementMatches.IElementMatch
{
    IUiNodeX Node { get; }
}
