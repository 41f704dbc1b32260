using System.Activities;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Windows;

/// <summary>
/// The details of a recorded element that can be edited without its application: its selector.
/// The window closes with either ShouldSaveChanges (ApplyChanges then writes the edits into the
/// element) or ShouldIndicateScreen (the user picks another screen), or with neither.
/// </summary>
internal class ObjectDetailsViewModel : BaseViewModel, IObjectDetailsViewModel
{
    private readonly IServiceResolver _resolver;
    private RecorderObject _recorderObject;
    private string _selector;

    public ObjectDetailsViewModel(IServiceResolver resolver)
    {
        _resolver = resolver;
    }

    public RecorderObject RecorderObject
    {
        get => _recorderObject;
        set
        {
            _recorderObject = value;
            _selector = (Target as Target)?.FullSelectorArgument.AsString();
            OnPropertyChanged();
            OnPropertyChanged(nameof(Selector));
        }
    }

    public string Selector { get => _selector; set => SetIfChanged(value, ref _selector); }

    public bool IsScopeSelectorVisible { get; set; }

    public bool IsFooterVisible { get; set; }

    public bool EnableUiExplorer { get; set; }

    public bool ShouldSaveChanges { get; set; }

    public bool ShouldIndicateScreen { get; set; }

    public IVariablesProvider VariablesProvider => _recorderObject?.ObjectRepositoryTarget?.GetVariablesProvider();

    private TargetAnchorable Target => _recorderObject?.ObjectRepositoryTarget?.TargetAnchorable;

    /// <summary>
    /// Writes the edited selector into the element; an unchanged one keeps its argument.
    /// </summary>
    public Task ApplyChanges()
    {
        if (Target is Target target && target.FullSelectorArgument.AsString() != _selector)
            target.FullSelectorArgument = string.IsNullOrEmpty(_selector) ? null : new InArgument<string>(_selector);
        return Task.CompletedTask;
    }
}
