/*
 * Groups four flags that control runtime data collection, with two presets: fault analysis
 * collects alternative targets and images, while popup closing turns on extensive HTML popup
 * detection and app positioning for external popups.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;

internal class CollectDataSettings
{
    public bool HtmlPopupsExtensiveDetection { get; init; }
    public bool CollectAlternativeTargets { get; init; }
    public bool CollectImages { get; init; }
    public bool UseAppPositionForExternalPopups { get; init; }
    
    /// <summary>
    /// Each read builds a new instance.
    /// </summary>
    public static CollectDataSettings DefaultFaultSettings => new()
    {
        HtmlPopupsExtensiveDetection = false,
        CollectAlternativeTargets = true,
        CollectImages = true,
        UseAppPositionForExternalPopups = false
    };

    public static CollectDataSettings DefaultClosePopupSettings => new()
    {
        HtmlPopupsExtensiveDetection = true,
        CollectAlternativeTargets = false,
        CollectImages = false,
        UseAppPositionForExternalPopups = true
    };
}
