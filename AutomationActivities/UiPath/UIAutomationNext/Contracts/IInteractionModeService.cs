using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Tells which input methods can reach applications here.
/// </summary>
internal interface IInteractionModeService
{
    bool IsAvailable(NInteractionMode mode);

    bool IsAvailable(NChildInteractionMode mode);
}
