using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;

/// <summary>
/// A button of the action picker: the activity it makes, its text and icon, and whether it shows.
/// </summary>
internal class ActionButtonViewModel : BaseViewModel
{
    private Visibility _visibility = Visibility.Visible;

    public SelectionActivityType ActivityType { get; set; }

    public ICommand Command { get; set; }

    public string AutomationId { get; set; }

    public string Text { get; set; }

    public ImageSource Icon { get; set; }

    /// <summary>
    /// The activity cannot target an image, so the button hides while a region is picked.
    /// </summary>
    public bool HideForRegion { get; set; }

    public Visibility Visibility
    {
        get => _visibility;
        set => SetIfChanged(ref _visibility, value);
    }
}
