using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Contracts.Services;

/// <summary>
/// A service whose logger callers may write to about the work they do with it.
/// </summary>
internal interface IServiceWithLogger
{
    ITaggedLogger Logger { get; }
}
