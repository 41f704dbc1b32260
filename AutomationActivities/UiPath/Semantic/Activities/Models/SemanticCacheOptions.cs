using System.Drawing;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// How a screen is read into a semantic cache. A screenshot given here is used for the first read
/// instead of taking one.
/// </summary>
internal record SemanticCacheOptions
{
    public static SemanticCacheOptions Default { get; } = new();

    public SemanticCachePurpose Purpose { get; init; } = SemanticCachePurpose.Find;

    public bool EnableGroups { get; init; } = true;

    public bool EnableTextNodes { get; init; }

    public bool EnableAds { get; init; }

    public bool EnableWaitForStabilization { get; init; }

    public Rectangle? ScreenshotArea { get; init; }

    public string ScreenshotBase64 { get; init; }
}
