/*
 * Positional record that carries a root node, framework type, session identifiers, frame flag and
 * text and attribute collection settings as one value.
 */
using UiPath.UIAutomationNext.Contracts;
namespace UiPath.Semantic.Activities.Models;

internal record SemanticExtractDataRequest(
    IUiNodeX RootNode,
    DOMFrameworkTypeWithVariant FrameworkType,
    int RootElementId,
    string SessionId,
    bool IsInIFrame,
    int TextElementsMaxLength,
    string[] AttributesToCollect,
    string PreviousSessionId,
    bool EnableSessionHistory,
    bool EnableTextNodes);
