using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Captures the elements of a screen, through the semantic and computer-vision runtimes.
/// </summary>
internal interface ICaptureElementsService
{
    /// <summary>
    /// The elements under the root whose role is one of the given types, in the driver's order.
    /// </summary>
    Task<IReadOnlyList<IUiNodeX>> CaptureElementsAsync(IUiNodeX root, ICollection<UIElementType> elementTypes, CancellationToken token);
}
