using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element.Interfaces;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;

/// <summary>
/// The editing panel of one element of a selection, the target or one of its anchors: its scope,
/// strict and fuzzy selectors and fuzzy accuracy, read from the element when it is set and written
/// back to it when the changes are applied, after which the selection is found again.
/// </summary>
internal class TargetViewModel : BaseViewModel, ITargetViewModel
{
    private readonly IArgumentStringViewService _argumentStringViewService;
    private readonly ISelectionActions _selectionActions;
    private readonly IVariablesProvider _variablesProvider;
    private ITargetDescriptorElement _targetDescriptor;
    private double _fuzzySelectorAccuracy;
    private ValidationStatus _imageStatus;

    public TargetViewModel(IArgumentStringViewService argumentStringViewService, ISelectorService selectorService,
        IVariablesProvider variablesProvider, ISelectionActions selectionActions)
    {
        _argumentStringViewService = argumentStringViewService;
        _variablesProvider = variablesProvider;
        _selectionActions = selectionActions;
        ScopeSelector = new ArgumentSelectorViewModel(argumentStringViewService, selectorService) { VariablesProvider = variablesProvider };
        Selector = new ArgumentSelectorViewModel(argumentStringViewService, selectorService) { VariablesProvider = variablesProvider };
        FuzzySelector = new FuzzyArgumentSelectorViewModel(argumentStringViewService, selectorService) { VariablesProvider = variablesProvider };
    }

    public ISelectionControl Control { get; set; }

    public ITargetDescriptorElement TargetDescriptor
    {
        get => _targetDescriptor;
        set
        {
            if (SetIfChanged(value, ref _targetDescriptor))
            {
                Load();
            }
        }
    }

    public SelectionActivityType SelectionActivityType { get; set; }

    public ArgumentSelectorViewModel ScopeSelector { get; }

    public ArgumentSelectorViewModel Selector { get; }

    public FuzzyArgumentSelectorViewModel FuzzySelector { get; }

    public double FuzzySelectorAccuracy
    {
        get => _fuzzySelectorAccuracy;
        set => SetIfChanged(value, ref _fuzzySelectorAccuracy);
    }

    public bool EnableAutoApplyChanges { get; set; }

    public bool HasInvalidSelector => Selector.IsSelectorInvalid || FuzzySelector.IsSelectorInvalid || ScopeSelector.IsSelectorInvalid;

    public bool IsTarget => Target?.IsTarget() ?? false;

    /// <summary>
    /// The place of an anchor among its target's anchors; -1 for the target itself.
    /// </summary>
    public int AnchorIndex => Target is { } target && !target.IsTarget() ? target.OwnerTarget?.GetAnchorIndex(target) ?? -1 : -1;

    public ValidationStatus ImageStatus
    {
        get => _imageStatus;
        private set => SetIfChanged(value, ref _imageStatus);
    }

    private ITarget Target => _targetDescriptor?.Element;

    /// <summary>
    /// A validation of the selection tells how the element's image search fared.
    /// </summary>
    public void SelectionUpdated(ISelectionContext selectionContext, ISelectionCustomData customData)
    {
        if (customData is SelectionChangesCustomData { IsValidationUpdated: true } changes && Target != null)
        {
            ImageStatus = changes.ValidationResult.GetValidationStatus(Target.Id, TargetSearchSteps.Image);
        }

        OnPropertyChanged(nameof(AnchorIndex));
    }

    /// <summary>
    /// Reads the fuzzy selector and its text check again from the element.
    /// </summary>
    public void RefreshFuzzyChecks()
    {
        if (Target is IArgumentTarget argumentTarget)
        {
            FuzzySelector.SetInitialArgument(argumentTarget.FuzzySelectorArgument);
        }
    }

    /// <summary>
    /// Writes the edited selectors and accuracy to the element, puts the values of their variables
    /// in, and finds the selection again; false when the element takes no selectors or a selector
    /// is not valid.
    /// </summary>
    public async Task<bool> ApplyChanges()
    {
        if (Target is not IArgumentTarget argumentTarget || HasInvalidSelector)
        {
            return false;
        }

        if (argumentTarget is ITargetAnchorable anchorable)
        {
            anchorable.ScopeSelectorArgument = ScopeSelector.ArgumentSelector;
            ScopeSelector.ApplyChanges();
        }

        argumentTarget.FullSelectorArgument = Selector.ArgumentSelector;
        argumentTarget.FuzzySelectorArgument = FuzzySelector.ArgumentSelector;
        argumentTarget.FuzzyAccuracy = FuzzySelectorAccuracy;
        Selector.ApplyChanges();
        FuzzySelector.ApplyChanges();
        argumentTarget.ResolveSelectors(_argumentStringViewService, _variablesProvider, false);

        return _selectionActions == null || await _selectionActions.Refresh();
    }

    public void Unload()
    {
        Control = null;
    }

    private void Load()
    {
        var argumentTarget = Target as IArgumentTarget;
        ScopeSelector.SetInitialArgument((argumentTarget as ITargetAnchorable)?.ScopeSelectorArgument);
        ScopeSelector.IsSelectorEnabled = argumentTarget is ITargetAnchorable;
        Selector.SetInitialArgument(argumentTarget?.FullSelectorArgument);
        FuzzySelector.SetInitialArgument(argumentTarget?.FuzzySelectorArgument);
        FuzzySelectorAccuracy = Target?.FuzzyAccuracy ?? 0;
        ImageStatus = default;
        OnPropertyChanged(nameof(IsTarget));
        OnPropertyChanged(nameof(AnchorIndex));
    }
}
