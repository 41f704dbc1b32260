using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// The outcome of making a target or an anchor from an element: the element made, or why it
/// could not be made.
/// </summary>
internal interface ICreateElementResponse
{
    ITargetDescriptorElement Created { get; }

    string ErrorMessage { get; }
}
