using System.Windows.Input;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The state of the keyboard's modifier keys, as WPF sees it.
/// </summary>
internal class KeyboardService : IKeyboardService
{
    /// <summary>True when all the given modifiers are held.</summary>
    public bool IsModifierPressed(ModifierKeys keys) => (Keyboard.Modifiers & keys) == keys;
}
