/*
 * Extraction request that reads its input from a UI node.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Contracts.Models;

public sealed class ExtractFromNodeRequest: ExtractRequest
{
    public IUiNodeX Node { get; set; }
}
