using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts;

internal interface ITargetApp
{
    NInteractionMode InteractionMode { get; }
}
