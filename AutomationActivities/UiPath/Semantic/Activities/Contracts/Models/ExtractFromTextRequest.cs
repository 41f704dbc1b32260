/*
 * Extraction request that takes its input as plain text.
 */
namespace UiPath.Semantic.Activities.Contracts.Models;

public sealed class ExtractFromTextRequest: ExtractRequest
{
    public string Text { get; set; }
}
