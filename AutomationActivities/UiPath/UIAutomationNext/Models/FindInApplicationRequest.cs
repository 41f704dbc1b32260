using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A request to find a target in a given application: its description, its window when it is
/// already found, and the OCR engine that reads its text.
/// </summary>
internal class FindInApplicationRequest : TargetFindRequest
{
    public ITargetApp Application { get; set; }

    public IUiNodeX ApplicationNode { get; set; }

    public OCREngineData OCREngine { get; set; }
}
