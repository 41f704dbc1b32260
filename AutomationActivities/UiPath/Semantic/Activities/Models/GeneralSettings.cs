/*
 * Holds general settings as mutable properties with built-in defaults: identifiers, environment,
 * feature switches, link strings, numeric limits, the list of detection types, and nested export
 * and highlight settings. Debug mode drives two derived switches, since both debug detections and
 * the doc-type picker follow it. The two screenshot flags take their initial values from Features
 * when an instance is constructed.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext;

namespace UiPath.Semantic.Activities.Models;

internal class GeneralSettings
{
    /// <summary>
    /// Backing value for EnableDebugDetections, kept apart from debug mode so it holds only the
    /// value that was explicitly assigned.
    /// </summary>
    private bool _enableDebugDetections;

    public string OrgId { get; set; }
    public string TenantId { get; set; }
    public bool AutoOpenDetection { get; set; }
    public bool EnableFastExecution { get; set; }
    public EnvironmentVersion Environment { get; set; } = EnvironmentVersion.Production;
    public string UniversalEngine { get; set; }
    public string ComputerVisionApiKey { get; set; }

    public bool EnforceMatchingConfirmation { get; set; }

    public bool EnableDebugMode { get; set; } = false;

    public bool EnableDebugDetections
    {
        // True if either flag is on, so setting this to false has no visible effect while
        // EnableDebugMode is true. Turning debug mode off afterwards exposes the stored value
        // again.
        get => _enableDebugDetections || EnableDebugMode;
        set => _enableDebugDetections = value;
    }

    /// <summary>
    /// Has no storage of its own and always mirrors EnableDebugMode.
    /// </summary>
    public bool EnableDocTypePicker => EnableDebugMode;
    public bool DisableTelemetry { get; set; }
    public bool EnableSourceTypeDetection { get; set; } = true;
    public bool EnableDestinationHighlighting { get; set; } = true;
    public bool EnableSourceCVTableDetection { get; set; }
    public bool ResetDestinationOnCancel { get; set; } = true;
    public bool UseDevelopmentFrameworkResources { get; set; } = false;
    /// <summary>
    /// Default list of eleven detection types, each with only Type set, so every other
    /// DetectionTypeSettings member keeps its own default.
    /// </summary>
    public DetectionTypeSettings[] DetectionTypes { get; set; } = new DetectionTypeSettings[]
    {
        new() { Type = DetectionType.DUInvoice },
        new() { Type = DetectionType.DUPassport },
        new() { Type = DetectionType.DUReceipt },
        new() { Type = DetectionType.DUIdCard },
        new() { Type = DetectionType.DUW2 },
        new() { Type = DetectionType.DUUtilityBill },
        new() { Type = DetectionType.DUPurchaseOrder },
        new() { Type = DetectionType.ComputerVision },
        new() { Type = DetectionType.UniversalExtractor },
        new() { Type = DetectionType.GPT },
        new() { Type = DetectionType.KeyValue },
    };
    public string TutorialLink { get; set; } = "http://tutorials.example/semanticai/clippy22.10";
    public string TutorialExtractorsLink { get; set; } = "https://vimeo.com/861348283/dc24abcb29";
    public string TutorialTransformationsLink { get; set; } = "https://vimeo.com/861343250/733cbcc0ad";

    public double MatchingConfirmationMinScore { get; set; } = 0.9;
    public int PdfMaxPages { get; set; } = 3;
    public bool EnableUnstructuredPaste { get; set; } = true;
    public bool EnableWebInnerText { get; set; } = true;
    public bool EnableGoogleSheets { get; set; } = true;
    public bool EnableImageDPIResize { get; set; } = true;
    public bool EnableDebuggerScreenshot { get; set; } = Features.EnforceWebScreenshot;
    public bool EnablePrintWindowScreenshot { get; set; } = Features.EnablePrintWindowScreenshot;

    /// <summary>
    /// Nullable, so a null value is distinct from the default limit of 10.
    /// </summary>
    public int? MaximumFieldCollection { get; set; } = 10;
    public bool EnableExecutionCache { get; set; } = true;
    public bool EnablePasteDropdown { get; set; } = true;
    public bool EnablePasteWithMapper { get; set; } = true;
    public bool EnableTutorial { get; set; } = true;
    public bool ExtractAppImage { get; set; } = true;
    public bool FieldCollectAll { get; set; }
    public ExportSettings Export { get; set; } = new();
    /// <summary>
    /// Overrides the HighlightSettings defaults, so highlighting starts disabled with ElementType
    /// off, while targets, texts and containers stay on.
    /// </summary>
    public HighlightSettings Highlights { get; set; } = new() { Enabled = false, Targets = true, Texts = true, Containers = true, ElementType = false };
}
