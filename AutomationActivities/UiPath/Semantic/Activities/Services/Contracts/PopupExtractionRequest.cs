/*
 * Pairs a root UI node with the node it covers, plus an optional session id, for popup extraction.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal record PopupExtractionRequest(
    UiPath.UIAutomationNext.Contracts.IUiNodeX RootNode,
    UiPath.UIAutomationNext.Contracts.IUiNodeX CoveredNode,
    string? SessionId);
