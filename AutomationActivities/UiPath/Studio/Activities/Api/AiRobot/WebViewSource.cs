using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.AiRobot;

/// <summary>
/// Represents the source of a WebView2 control.
/// </summary>
[FeatureRequirement("AiRobotV1")]
public class WebViewSource
{
    /// <summary>
    /// Initializes the class with the gives source and source type.
    /// </summary>
    /// <param name="source">The source url of an html page or the content of an html page.</param>
    /// <param name="sourceType">One of <see cref="SourceType"/>; a package when not given.</param>
    public WebViewSource(string source, SourceType sourceType = SourceType.Package)
    {
        // Nothing is validated, and source may be null. Whether it is a URL or HTML content
        // depends only on sourceType. Neither value can change later.
        Source = source;
        SourceType = sourceType;
    }
    
    /// <summary>
    /// Getter for the source type.
    /// </summary>
    public SourceType SourceType { get; }
    
    /// <summary>
    /// Getter for the source.
    /// </summary>
    public string Source { get; }
}
