namespace UiPath.Semantic.Activities.Contracts.Models;

using System.Threading.Tasks;


/// <summary>
/// Represents the options for extracting data from a UI element or web page.
/// </summary>
public record ExtractOptions
{
    /// <summary>
    /// Gets or initializes the consumer name to add to telemetry logging.
    /// </summary>
    public string Consumer { get; init; }

    /// <summary>
    /// Gets or initializes a value indicating whether automatic anchoring is enabled.
    /// </summary>
    public bool EnableAutoAnchors { get; init; } = true;

    /// <summary>
    /// Gets or initializes a value indicating whether computer vision is enabled.
    /// </summary>
    public bool EnableCV { get; init; } = true;

    /// <summary>
    /// Gets or initializes a value indicating whether computer vision anchors are enabled.
    /// </summary>
    public bool EnableCVAnchors { get; init; } = true;

    /// <summary>
    /// Gets or initializes a value indicating whether WebView2 is enabled.
    /// </summary>
    public bool? EnableWebView2 { get; init; } = null;

    /// <summary>
    /// Gets or initializes an array of web attributes.
    /// </summary>
    public string[] WebAttributes { get; init; } = new string[] { "tag", "type", "class" };

    /// <summary>
    /// Gets or initializes a value indicating whether groups are enabled.
    /// </summary>
    public bool EnableGroups { get; init; } = true;

    /// <summary>
    /// Screenshot hooks that only this assembly can set, so public callers cannot supply them. Each
    /// stays null unless initialized, so a caller must check it before awaiting.
    /// </summary>
    internal Func<Task> PrepareForScreenshotAsync { get; init; }

    /// <summary>
    /// Null unless set, like the preparation hook above.
    /// </summary>
    internal Func<Task> AfterScreenshotAsync { get; init; }
}
