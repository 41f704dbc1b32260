using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// What the table extraction wizard starts from: the table and next link targets, the application,
/// the stored metadata and settings when an extraction is edited, and its limits.
/// </summary>
public class ExtractDataRequest
{
    public string EditMetadata { get; set; }
    public string EditSettings { get; set; }
    public string ExtractionContent { get; set; }
    public bool IsEdit { get; set; }
    public LimitType LimitType { get; set; }
    public int MaxResults { get; set; }
    public TargetAnchorableDto NextLinkTarget { get; set; }
    public TargetAnchorableDto TableTarget { get; set; }
    public TargetAppDto TargetApp { get; set; }
    public VariableDto[] Variables { get; set; }
    public TargetingSettingsDto TargetingSettings { get; set; }
    public bool IsScreenshotEnabled { get; set; }
}
