/*
 * Options for DOM extraction; a single flag turns on full extraction and is off by default.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal record DOMExtractorOptions
{
    public bool EnableFullExtraction { get; init; }
}
