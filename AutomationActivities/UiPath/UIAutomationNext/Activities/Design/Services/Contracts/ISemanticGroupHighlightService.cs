namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// Highlights the semantic groups of a screen while picking; the descriptor provider is handed
    /// one.
    /// </summary>
    internal interface ISemanticGroupHighlightService
    {
    }
}
