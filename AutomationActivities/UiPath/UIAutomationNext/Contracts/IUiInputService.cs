using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Sends mouse and keyboard input to UI elements.
/// </summary>
internal interface IUiInputService
{
    Task MouseScrollAsync(MouseScrollData data);

    /// <summary>Moves the scroll's position and element to the top parent window of its element.</summary>
    Task ToTopParentPositionAsync(MouseScrollData data);

    /// <summary>Empties the text of an editable element, optionally checking afterwards that it is empty.</summary>
    Task ClearAsync(IUiNodeX node, InputMethod inputMethod, NEmptyFieldMode emptyFieldMode, bool verify, TimeoutToken timeoutToken);
}
