namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// The outcome of loading the semantic caches of a selection; ErrorMessage is null when they all
/// loaded.
/// </summary>
internal class SemanticRefreshResult
{
    public string ErrorMessage { get; set; }
}
