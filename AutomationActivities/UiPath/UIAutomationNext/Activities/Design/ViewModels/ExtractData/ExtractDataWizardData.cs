using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// What the extraction wizard is opened with: the application, and when an extraction is edited,
/// its table and next link, the metadata and settings it was saved with; the limit in both cases.
/// </summary>
internal class ExtractDataWizardData
{
    public ITargetApp TargetApp { get; set; }

    public bool IsEdit { get; set; }

    public ExtractionContent ExtractionContent { get; set; }

    public ITargetAnchorable TableTarget { get; set; }

    public ITargetAnchorable NextLinkTarget { get; set; }

    public string EditMetadata { get; set; }

    public string EditSettings { get; set; }

    public LimitType LimitType { get; set; }

    public int MaxResults { get; set; }
}
