/*
 * Answers whether given WPF ModifierKeys flags are pressed.
 */
using Input = System.Windows.Input;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IKeyboardService : IService
{
    bool IsModifierPressed(Input.ModifierKeys keys);
}
