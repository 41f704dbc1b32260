using System;
using System.Threading.Tasks;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.AiRobot;

/// <summary>
/// A panel that an activity package shows in the AI Robot area: the page the panel's web view
/// loads, and the calls the host makes to it.
/// </summary>
[FeatureRequirement("AiRobotV1")]
public interface IAiRobotClient
{
    /// <summary>
    /// The page the host loads into the panel's web view.
    /// </summary>
    WebViewSource WebViewSource { get; }

    /// <summary>
    /// Hands the panel the function that posts a message to its web view, once the page is loaded.
    /// </summary>
    void OnWebViewPanelLoaded(Func<string, Task<string>> sendMessageAction);

    /// <summary>
    /// A message the web view posted; the answer, if any, is sent back to it.
    /// </summary>
    Task<string> HandleMessageFromWebView(string message);

    /// <summary>
    /// Loads the healing files of a folder into the panel; null when there is nothing to show.
    /// </summary>
    Task<HealingFilesSummary> LoadHealingFiles(string folderPath);
}
