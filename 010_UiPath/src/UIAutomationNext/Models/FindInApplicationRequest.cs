using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A design-time search of a target inside an application: the application as the activity
/// describes it, its live node when it is already known, and the OCR engine its text targets use.
/// </summary>
internal class FindInApplicationRequest : TargetFindRequest
{
    public ITargetApp Application { get; set; }

    public IUiNodeX ApplicationNode { get; set; }

    public OCREngineData OCREngine { get; set; }
}
