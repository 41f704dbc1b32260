using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;

/// <summary>
/// The element editor of the selection screen: one panel for the target and one for each anchor of
/// the selection, of which the selected one is shown. The panels follow the selection as it
/// changes; their edits are written back to the elements on apply, which refreshes the selection.
/// </summary>
internal class SelectionEditorViewModel : BaseViewModel, ITargetAnchorableEditorViewModel
{
    private readonly ISelectionScreenUIComponentFactory _componentFactory;
    private readonly IDriverDescriptorProvider _driverDescriptorProvider;
    private readonly ISelectionInteraction _selectionInteraction;
    private readonly ISelectionActions _selectionActions;
    private TargetViewModel _selectedTarget;
    private SelectionActivityType _selectionActivityType;
    private bool _enableAutoApplyChanges;
    private bool _hideHeader;

    public SelectionEditorViewModel(ISelectionScreenUIComponentFactory componentFactory, IDriverDescriptorProvider driverDescriptorProvider,
        ISelectionInteraction selectionInteraction, ISelectionActions selectionActions)
    {
        _componentFactory = componentFactory;
        _driverDescriptorProvider = driverDescriptorProvider;
        _selectionInteraction = selectionInteraction;
        _selectionActions = selectionActions;
        ApplyCommand = new Command(() => ApplyChanges().DoNotAwait());
    }

    public ISelectionControl Control { get; set; }

    public IWindow Window { get; set; }

    public Command ApplyCommand { get; }

    /// <summary>
    /// The panels of the selection's target and anchors, in the selection's order.
    /// </summary>
    public ObservableCollection<TargetViewModel> TargetViewModels { get; } = new ObservableCollection<TargetViewModel>();

    public TargetViewModel SelectedTarget
    {
        get => _selectedTarget;
        set
        {
            if (SetIfChanged(ref _selectedTarget, value))
            {
                NotifyPropertyChanged(nameof(TargetDescriptor));
                NotifyPropertyChanged(nameof(HasScopeSelector));
                NotifyPropertyChanged(nameof(Header));
            }
        }
    }

    public ITargetDescriptorElement TargetDescriptor => _selectedTarget?.TargetDescriptor;

    /// <summary>
    /// Only a target that takes anchors has a scope selector of its own.
    /// </summary>
    public bool HasScopeSelector => TargetDescriptor?.Element is ITargetAnchorable;

    /// <summary>
    /// Names the shown element: the target, or the anchor by its place among the target's anchors.
    /// </summary>
    public string Header => _selectedTarget == null ? null
        : _selectedTarget.IsTarget ? UiPath_UIAutomationNext.Target : $"{UiPath_UIAutomationNext.Anchor} {_selectedTarget.AnchorIndex + 1}";

    public SelectionActivityType SelectionActivityType
    {
        get => _selectionActivityType;
        set
        {
            _selectionActivityType = value;
            foreach (var target in TargetViewModels)
            {
                target.SelectionActivityType = value;
            }
        }
    }

    /// <summary>
    /// With auto apply the host applies the edits (the next link settings window does it when the
    /// selection is confirmed), so the editor shows no apply button of its own.
    /// </summary>
    public bool EnableAutoApplyChanges
    {
        get => _enableAutoApplyChanges;
        set
        {
            if (SetIfChanged(ref _enableAutoApplyChanges, value))
            {
                foreach (var target in TargetViewModels)
                {
                    target.EnableAutoApplyChanges = value;
                }
            }
        }
    }

    /// <summary>
    /// Hides the name of the shown element, for a host that names it itself.
    /// </summary>
    public bool HideHeader
    {
        get => _hideHeader;
        set => SetIfChanged(ref _hideHeader, value);
    }

    public bool HasValidConfiguration => TargetViewModels.All(t => !t.HasInvalidSelector);

    public void SelectionInitialized(ISelectionContext context) => Update(context);

    public void SelectionUpdated(ISelectionContext context, ISelectionCustomData customData)
    {
        Update(context);
        foreach (var target in TargetViewModels)
        {
            target.SelectionUpdated(context, customData);
        }

        NotifyPropertyChanged(nameof(Header));
    }

    /// <summary>
    /// Brings the panels in line with the target and anchors of the selection: elements that left it
    /// lose their panel, new ones get one. When the shown element left, the first one is shown.
    /// </summary>
    public void Update(ISelectionContext context)
    {
        var elements = context?.Elements?
            .Where(e => e.Type == ElementType.Target || e.Type == ElementType.Anchor)
            .Select(e => e.Element)
            .OfType<ITargetDescriptorElement>()
            .ToList() ?? new();

        foreach (var removed in TargetViewModels.Where(t => !elements.Contains(t.TargetDescriptor)).ToList())
        {
            removed.Unload();
            TargetViewModels.Remove(removed);
        }

        for (var i = 0; i < elements.Count; i++)
        {
            if (GetTarget(elements[i]) is { } existing)
            {
                TargetViewModels.Move(TargetViewModels.IndexOf(existing), i);
                continue;
            }

            var target = _componentFactory.CreateTarget(_driverDescriptorProvider, _selectionInteraction, _selectionActions);
            target.SelectionActivityType = _selectionActivityType;
            target.EnableAutoApplyChanges = _enableAutoApplyChanges;
            target.TargetDescriptor = elements[i];
            TargetViewModels.Insert(i, target);
        }

        if (_selectedTarget == null || !TargetViewModels.Contains(_selectedTarget))
        {
            SelectedTarget = TargetViewModels.FirstOrDefault();
        }
    }

    /// <summary>
    /// Shows the element's panel. A default selection keeps the element the user already shows; a
    /// selected highlight always switches to its element.
    /// </summary>
    public void SelectElement(ITargetDescriptorElement element, SelectElementReason reason)
    {
        if (GetTarget(element) is not { } target || (reason == SelectElementReason.DefaultSelection && _selectedTarget != null))
        {
            return;
        }

        SelectedTarget = target;
    }

    /// <summary>
    /// The element was made text-change resilient: its panel reads the fuzzy selector and its text
    /// check again, and is shown.
    /// </summary>
    public void ConvertToTextChangeResilient(ITargetDescriptorElement element)
    {
        if (GetTarget(element) is not { } target)
        {
            return;
        }

        target.RefreshFuzzyChecks();
        SelectedTarget = target;
    }

    /// <summary>
    /// Writes the edits of each changed panel to its element; false when one of them could not be
    /// written. All the elements are written before the first refresh of the selection is awaited,
    /// so a host that applies on confirm has them in the confirmed selection.
    /// </summary>
    public async Task<bool> ApplyChanges()
    {
        var results = await Task.WhenAll(TargetViewModels.Where(HasChanges).ToList().Select(t => t.ApplyChanges()));
        return results.All(applied => applied);
    }

    public void Unload()
    {
        foreach (var target in TargetViewModels)
        {
            target.Unload();
        }

        TargetViewModels.Clear();
        SelectedTarget = null;
    }

    /// <summary>
    /// Asks whether the pending edits are to be kept: No when there are none, Yes when the host
    /// applies them itself.
    /// </summary>
    public MessageBoxResult ConfirmSaveChanges()
    {
        if (!TargetViewModels.Any(HasChanges))
        {
            return MessageBoxResult.No;
        }

        if (_enableAutoApplyChanges)
        {
            return MessageBoxResult.Yes;
        }

        return ServiceResolver.Get<IWindowService>().ShowSaveChangesQuestion();
    }

    private static bool HasChanges(TargetViewModel target)
        => target.ScopeSelector.HasSelectorChanges || target.Selector.HasSelectorChanges || target.FuzzySelector.HasSelectorChanges
           || target.FuzzySelectorAccuracy != (target.TargetDescriptor?.Element?.FuzzyAccuracy ?? 0);

    private TargetViewModel GetTarget(ITargetDescriptorElement element)
        => element == null ? null : TargetViewModels.FirstOrDefault(t => t.TargetDescriptor == element);
}
