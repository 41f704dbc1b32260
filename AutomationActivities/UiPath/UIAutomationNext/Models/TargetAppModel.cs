using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// An application card's application with its values resolved, as the activities and the
/// designers hand it to the driver.
/// </summary>
internal class TargetAppModel : ITargetApp, IDesignTimeTargetApp
{
    public string Selector { get; set; }

    public string Url { get; set; }

    public string FilePath { get; set; }

    public string Arguments { get; set; }

    public string WorkingDirectory { get; set; }

    public string Title { get; set; }

    public string ApplicationName { get; set; }

    public string InformativeScreenshot { get; set; }

    public string ScreenshotBase64 { get; set; }

    public string IconBase64 { get; set; }

    /// <summary>
    /// The object repository entry the application comes from.
    /// </summary>
    public string Reference { get; set; }

    public string ContentHash { get; set; }

    public NBrowserType BrowserType { get; set; }

    public NBrowserFlags BrowserFlags { get; set; }

    public NInteractionMode InteractionMode { get; set; }

    public NAppAttachMode AttachMode { get; set; }

    public NAppOpenMode OpenMode { get; set; }

    public NAppCloseMode CloseMode { get; set; }

    public NWindowResize ResizeMode { get; set; }

    public NTargetAppVersion Version { get; set; }

    public AttachToActiveTabMode AttachActiveTabMode { get; set; }

    public bool EnableAttachToActiveTab { get; set; }

    public bool IsExactTitleEnabled { get; set; }

    public bool IsInferredFromTarget { get; set; }

    /// <summary>
    /// Mobile for a device's screen, read through OCR; then OCRMode names the engine the run checks for.
    /// </summary>
    public UiPath.UIAutomationNext.Enums.TargetType Type { get; set; }

    public bool RuntimeValidation { get; set; }

    public string OCRMode { get; set; }

    public bool EnableForegroundChecks { get; set; }

    public bool DownloadWebDriver { get; set; }

    public bool ContinueOnError { get; set; }

    public Rectangle Area { get; set; }

    /// <summary>
    /// Milliseconds.
    /// </summary>
    public int Timeout { get; set; }

    public int OpenBrowserTimeoutMs { get; set; }

    public BrowserUserDataFolderMode FolderMode { get; set; }

    public string FolderPath { get; set; }

    public IActivityData CustomData { get; set; }

    public IEnumerable<SelectorVariantType> EnabledSelectorTypes { get; set; }

    IEnumerable<string> IDesignTimeTargetApp.Urls { get; set; }

    int IDesignTimeTargetApp.FindTimeout { get; set; }

    int IDesignTimeTargetApp.OpenTimeout { get; set; }

    /// <summary>
    /// The ways of making selector variants that the designers offer for an application of this
    /// browser and title matching; the variant types name none yet.
    /// </summary>
    public static IEnumerable<SelectorVariantType> GetDesignTimeSelectorVariantTypes(NBrowserType browserType, bool isExactTitleEnabled) =>
        Enum.GetValues(typeof(SelectorVariantType)).Cast<SelectorVariantType>().ToArray();

    public void SetDesignTimeSelectorVariantTypes() =>
        EnabledSelectorTypes = GetDesignTimeSelectorVariantTypes(BrowserType, IsExactTitleEnabled);
}
