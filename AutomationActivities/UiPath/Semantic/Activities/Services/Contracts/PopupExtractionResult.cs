/*
 * Result of popup extraction: the UI node that was found, paired with its id.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal record PopupExtractionResult(UiPath.UIAutomationNext.Contracts.IUiNodeX Node, string Id);
