using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// An entry of the menu that picks the UI framework of a selection; the one in use is checked.
/// </summary>
internal class UIFrameworkMenuItem : BaseViewModel
{
    private bool _isChecked;

    public UIFrameworkMenuItem(string name, SelectorStrategy value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }

    public SelectorStrategy Value { get; }

    public bool IsChecked
    {
        get => _isChecked;
        set => SetIfChanged(ref _isChecked, value);
    }
}
