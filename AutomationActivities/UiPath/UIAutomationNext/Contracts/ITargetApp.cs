using System.Drawing;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// The application that an application card works in, with every value resolved to plain text:
/// how it is found (its window selector, its page) and how it is opened, attached to and closed.
/// </summary>
internal interface ITargetApp
{
    string Selector { get; }

    string Url { get; }

    string FilePath { get; }

    string Arguments { get; }

    string WorkingDirectory { get; }

    /// <summary>The name of the application the window belongs to; empty when not known.</summary>
    string ApplicationName { get; }

    /// <summary>The title of the application's window.</summary>
    string Title { get; }

    NBrowserType BrowserType { get; }

    NBrowserFlags BrowserFlags { get; }

    /// <summary>
    /// The object repository entry the application comes from.
    /// </summary>
    string Reference { get; }

    NWindowResize ResizeMode { get; }

    BrowserUserDataFolderMode FolderMode { get; }

    string FolderPath { get; }

    bool DownloadWebDriver { get; }

    NInteractionMode InteractionMode { get; }

    NAppAttachMode AttachMode { get; }

    NAppOpenMode OpenMode { get; }

    NAppCloseMode CloseMode { get; }

    bool IsExactTitleEnabled { get; }

    /// <summary>
    /// The application was worked out from a target's scope rather than picked by the user.
    /// </summary>
    bool IsInferredFromTarget { get; set; }

    bool EnableForegroundChecks { get; }

    Rectangle Area { get; }

    /// <summary>
    /// Milliseconds.
    /// </summary>
    int Timeout { get; }

    bool ContinueOnError { get; }

    IActivityData CustomData { get; }

    IEnumerable<SelectorVariantType> EnabledSelectorTypes { get; }

    /// <summary>A screenshot of the application's window when it was picked, as base64.</summary>
    string ScreenshotBase64 { get; }

    /// <summary>The file the screenshot shown for the application was saved to.</summary>
    string InformativeScreenshot { get; set; }
}
