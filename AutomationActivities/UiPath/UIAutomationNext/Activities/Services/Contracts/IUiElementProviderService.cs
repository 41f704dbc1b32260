/*
 * Service contract turning an IUiNodeX into a Core UiElement.
 */
using UiPath.UIAutomationNext.Contracts;

using UIElement = UiPath.Core.UiElement;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal interface IUiElementProviderService : IService
{
    UIElement Create(IUiNodeX nodeX);
}
