using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Events;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;

/// <summary>
/// The panel of one element of a selection as the web editor shows it: known there by its
/// identifier, edited through target DTOs, and showing the matches of a search step on the screen
/// while a selection runs. Changes made on the designer's side alone go to the page as a refresh of
/// this target.
/// </summary>
internal class WebTargetViewModel : TargetViewModel, IWebTargetViewModel
{
    private readonly ISelectionActions _selectionActions;
    private readonly IDriverDescriptorProvider _driverDescriptorProvider;
    private readonly ISelectionInteraction _selectionInteraction;
    private bool _isExpanded;
    private bool _isBusy;
    private ShowMatchesState _matchesState;
    private IDescriptorElement[] _shownMatches;
    private CancellationTokenSource _matchesCancellation;

    /// <summary>
    /// Without a descriptor provider and a selection interaction, as in the offline editor, no
    /// matches are shown.
    /// </summary>
    public WebTargetViewModel(IArgumentStringViewService argumentStringViewService, ISelectorService selectorService,
        IVariablesProvider variablesProvider, ISelectionActions selectionActions,
        IDriverDescriptorProvider driverDescriptorProvider = null, ISelectionInteraction selectionInteraction = null)
        : base(argumentStringViewService, selectorService, variablesProvider, selectionActions)
    {
        VariablesProvider = variablesProvider;
        _selectionActions = selectionActions;
        _driverDescriptorProvider = driverDescriptorProvider;
        _selectionInteraction = selectionInteraction;
    }

    public event EventHandler Deleted;

    public event EventHandler<VariableAddedEventArgs> VariableAdded;

    public string Identifier { get; } = Guid.NewGuid().ToString();

    public IVariablesProvider VariablesProvider { get; }

    /// <summary>
    /// The channel of the web editor that shows this target; null while none is.
    /// </summary>
    public ICommunicationChannel CommunicationChannel { get; set; }

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetIfChanged(value, ref _isExpanded);
    }

    /// <summary>
    /// Set while the selectors are written and applied, so the editor takes no edits meanwhile.
    /// </summary>
    public bool IsBusy
    {
        get => _isBusy;
        set => SetIfChanged(value, ref _isBusy);
    }

    public ShowMatchesState MatchesState
    {
        get => _matchesState;
        private set => SetIfChanged(value, ref _matchesState);
    }

    /// <summary>
    /// Takes the selectors, their accuracy and the panel's state that the web editor sent; the
    /// scope selector is taken only where the element has one. With auto apply on, they are
    /// applied at once.
    /// </summary>
    public void Update(TargetDto e)
    {
        IsExpanded = e.IsExpanded;
        if (ScopeSelector.IsSelectorEnabled)
        {
            ScopeSelector.Text = e.ScopeSelector;
        }
        Selector.Text = e.Selector;
        Selector.IsSelectorEnabled = e.IsSelectorEnabled;
        FuzzySelector.Text = e.FuzzySelector;
        FuzzySelector.IsSelectorEnabled = e.IsFuzzySelectorEnabled;
        FuzzySelectorAccuracy = e.FuzzySelectorAccuracy;
        if (EnableAutoApplyChanges)
        {
            ApplyChanges().DoNotAwait();
        }
    }

    /// <summary>
    /// Removes the element from the running selection, if any, and tells the owner of the panel.
    /// </summary>
    public void Delete()
    {
        HideMatches();
        if (_selectionActions != null && TargetDescriptor != null)
        {
            _selectionActions.RemoveElementAsync(TargetDescriptor).DoNotAwait();
        }
        Deleted?.Invoke(this, EventArgs.Empty);
    }

    public void ShowMatches(TargetSearchSteps step) => ShowMatchesAsync(step).DoNotAwait();

    /// <summary>
    /// Stops a search of matches still running, and puts the selection's own highlights back.
    /// </summary>
    public void HideMatches()
    {
        _matchesCancellation?.Cancel();
        _matchesCancellation = null;
        if (_shownMatches != null)
        {
            _selectionInteraction.HideCustomElements(_shownMatches);
            _selectionInteraction.ShowElements();
            _shownMatches = null;
        }
        if (MatchesState != ShowMatchesState.None)
        {
            MatchesState = ShowMatchesState.None;
            RefreshTarget();
        }
    }

    public void NotifyVariableAdded(VariableAddedEventArgs variableAddedEventArgs)
    {
        VariableAdded?.Invoke(this, variableAddedEventArgs);
    }

    /// <summary>
    /// Asks the selection for the element's image again; an image that the processing of the
    /// request gives back becomes the element's and goes to the page.
    /// </summary>
    public void RefreshImageAction() => RefreshImageAsync().DoNotAwait();

    private async Task RefreshImageAsync()
    {
        var application = _selectionActions?.GetSelectionContext()?.Applications.FirstOrDefault();
        if (application == null || TargetDescriptor?.Element is not { } target)
        {
            return;
        }
        var customData = new RefreshImageCustomData(TargetDescriptor);
        await _selectionActions.ProcessCustomDataAsync(application, customData);
        if (customData.ImageBase64 != null)
        {
            target.ImageBase64 = customData.ImageBase64;
            RefreshTarget();
        }
    }

    /// <summary>
    /// Finds the element's matches with this one search step and shows them instead of the
    /// selection's highlights; the page sees the search loading, then the matches shown.
    /// </summary>
    private async Task ShowMatchesAsync(TargetSearchSteps step)
    {
        if (_driverDescriptorProvider == null || _selectionInteraction == null || TargetDescriptor == null)
        {
            return;
        }
        HideMatches();
        var cancellation = _matchesCancellation = new CancellationTokenSource();
        MatchesState = ShowMatchesState.Loading;
        RefreshTarget();
        try
        {
            var matches = (await _driverDescriptorProvider.GetMatchesAsync(TargetDescriptor, step,
                _selectionInteraction.GetCurrentProgressCallback(), cancellation.Token)).ToArray<IDescriptorElement>();
            if (cancellation.IsCancellationRequested)
            {
                return;
            }
            _selectionInteraction.HideElements();
            _shownMatches = matches;
            await _selectionInteraction.ShowCustomElementsAsync(matches);
            MatchesState = ShowMatchesState.Show;
        }
        catch (Exception ex)
        {
            ex.Trace();
            MatchesState = ShowMatchesState.None;
        }
        RefreshTarget();
    }

    private void RefreshTarget() => CommunicationChannel?.Send(RefreshTargetCommand.From(this));
}
