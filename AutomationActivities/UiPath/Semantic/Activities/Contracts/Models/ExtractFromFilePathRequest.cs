/*
 * Extraction request that reads its input from a file path.
 */
namespace UiPath.Semantic.Activities.Contracts.Models;

public sealed class ExtractFromFilePathRequest: ExtractRequest
{
    public string FilePath { get; set; }
}
