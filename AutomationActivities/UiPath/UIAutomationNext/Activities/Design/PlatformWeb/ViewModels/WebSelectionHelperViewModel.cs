using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using UiPath.Semantic.Activities.Contracts.Services;
using UiPath.Semantic.Activities.Contracts.Wingman;
using UiPath.Shared;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Constants;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Controls.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element.Interfaces;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;

/// <summary>
/// The selection helper drawn by the web helper page: what the user asks there (confirm, cancel,
/// pause, validate, computer vision, native text, UI framework, matches) comes as events over the
/// channel and is carried out on the selection; the descriptor provider reports back the results.
/// </summary>
internal class WebSelectionHelperViewModel : BaseViewModel, IWebSelectionHelperViewModel, IDisposable
{
    /// <summary>
    /// The page key passed to Documentation.GetUrl for the F1 help link.
    /// </summary>
    private const string HelpPath = "selection-options";

    private readonly ISelectionActions _selectionActions;
    private readonly IUserSettingsService _settingsService;
    private bool _isNativeScrapingEnabled;
    private bool _isComputerVisionEnabled;
    private bool _isComputerVisionLoading;
    /// <summary>
    /// The elements currently drawn as matches, or null when none are drawn. HideMatches removes
    /// exactly these.
    /// </summary>
    private IReadOnlyCollection<IDescriptorElement> _shownMatches;
    /// <summary>
    /// Kept so that SelectionReloaded restarts the page for the same screen.
    /// </summary>
    private SelectionScreenType _helperType;

    public WebSelectionHelperViewModel(
        ISelectionInteraction selectionInteraction,
        ISelectionActions selectionActions,
        ISelection selection,
        IDriverDescriptorProvider driverDescriptorProvider,
        IProcessService processService,
        IUserSettingsService settingsService,
        IDispatcherService dispatcherService,
        IStudioService studioService,
        ITargetingMethodsService targetingMethodsService,
        IDriverAsyncBrowserService driverAsyncBrowserService,
        ICommunicationChannel communicationChannel,
        ITaggedLogger logger,
        IExtractorService domExtractor,
        IPromptToActivitiesGeneratorService stepsGenerator,
        IDomainParserService domainParserService,
        IUIATelemetryService telemetryService,
        IActivityActionService actionService,
        IFeaturesService featuresService,
        IProcessUserSettingsService processUserSettings)
    {
        SelectionInteraction = selectionInteraction;
        _selectionActions = selectionActions;
        DriverDescriptorProvider = driverDescriptorProvider;
        _settingsService = settingsService;
        CommunicationChannel = communicationChannel;

        // Stop, Cancel and Pause are started without being awaited, so each command returns before
        // the selection reacts.
        ConfirmCommand = new Command(() => _selectionActions.Stop().DoNotAwait(), CanConfirm);
        CancelCommand = new Command(() => _selectionActions.Cancel().DoNotAwait());
        // PauseDuration is read each time the command runs, so a changed duration applies to the
        // next pause.
        PauseCommand = new Command(() => _selectionActions.Pause(PauseOptions.WithTimer(TimeSpan.FromSeconds(PauseDuration))).DoNotAwait());
        ValidateSelectionCommand = new Command(() => ValidateAsync().DoNotAwait());
        // The checked item is taken from the provider's strategy at construction; SetStrategy
        // keeps it in sync afterwards.
        UIFrameworkMenuItems = new ObservableCollection<UIFrameworkMenuItem>(LocalizedEnum<SelectorStrategy>.GetLocalizedValues()
            .Select(s => new UIFrameworkMenuItem(s.Name, (SelectorStrategy)s.Value) { IsChecked = (SelectorStrategy)s.Value == Strategy }));
        // A pause duration the user kept from an earlier session is taken when it is in range.
        UISelectionSettings.PauseDuration = _settingsService?.Get()?.PauseDuration ?? 0;

        // The page's events are handled from the start; the derived helpers add their own.
        Initialize();
    }

    public ICommunicationChannel CommunicationChannel { get; }

    protected ISelectionInteraction SelectionInteraction { get; }

    protected IDriverDescriptorProvider DriverDescriptorProvider { get; }

    /// <summary>
    /// Set after construction. Until it is set, EnsureHelperControlInitializedAsync sends without
    /// waiting and MouseClick does nothing.
    /// </summary>
    public ISelectionControl Control { get; set; }

    /// <summary>
    /// When true, Confirm is allowed with no elements selected.
    /// </summary>
    public bool AllowEmptySelection { get; set; }

    /// <summary>
    /// The web helper is a window of its own: it gets its mouse input itself.
    /// </summary>
    public virtual bool IsSimulated => false;

    public RectangleF Area { get; set; }

    public ISelectionOptions SelectionOptions { get; set; }

    public string HelpLink => Documentation.GetUrl(HelpPath);

    public string Tooltip => $"{UiPath_UIAutomationNext.Help} ({Key.F1})";

    public ObservableCollection<UIFrameworkMenuItem> UIFrameworkMenuItems { get; }

    /// <summary>
    /// Falls back to the enum's default value when there is no provider.
    /// </summary>
    public SelectorStrategy Strategy => DriverDescriptorProvider?.Strategy ?? default;

    public Command ConfirmCommand { get; }

    public ICommand CancelCommand { get; }

    public Command PauseCommand { get; }

    public Command ValidateSelectionCommand { get; }

    /// <summary>
    /// Seconds that a pause lasts, from 1 to 9; the user's choice is kept in the user settings.
    /// </summary>
    public int PauseDuration
    {
        get => UISelectionSettings.PauseDuration;
        set
        {
            UISelectionSettings.PauseDuration = value;
            // Saves the value UISelectionSettings holds after the set, so any adjustment made
            // there is what the user settings keep.
            _settingsService?.Update(s => s.PauseDuration = UISelectionSettings.PauseDuration);
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// A region of the screen becomes an image target; semantic activities take no image targets.
    /// </summary>
    public bool IsRegionSelectionEnabled => !IsSemanticSelection;

    /// <summary>
    /// Turned on, the words of the application are read, and picks are made among them.
    /// </summary>
    public bool IsNativeScrapingEnabled
    {
        get => _isNativeScrapingEnabled;
        set
        {
            // Only turning it on starts a read. Turning it off sends nothing and leaves
            // NativeScrapingResults as it was.
            if (SetIfChanged(ref _isNativeScrapingEnabled, value) && value)
            {
                ProcessCustomDataAsync(new NativeScrapingCustomData()).DoNotAwait();
            }
        }
    }

    public int NativeScrapingResults { get; private set; }

    /// <summary>
    /// There is no setter here; changes go through SetComputerVision so that the loading state and
    /// notifications follow.
    /// </summary>
    public bool IsComputerVisionEnabled => _isComputerVisionEnabled;

    public bool IsComputerVisionLoading => _isComputerVisionLoading;

    public string ComputerVisionError { get; private set; }

    public int ComputerVisionResults { get; private set; }

    /// <summary>
    /// False when there is no provider.
    /// </summary>
    public bool IsSemanticSelection => DriverDescriptorProvider?.IsSemanticSelection == true;

    public ITargetViewModel TargetViewModel { get; set; }

    /// <summary>
    /// Starts the helper page once its control is ready: what the screen is for, where the
    /// helper is shown and the variables a selector may use.
    /// </summary>
    public async Task EnsureHelperControlInitializedAsync(SelectionScreenType helperType, IEnumerable<VariableInfo> variables)
    {
        // Stored before the await, so SelectionReloaded targets this screen even if this start
        // fails.
        _helperType = helperType;
        try
        {
            if (Control is IAsyncInitialized control)
            {
                // The page must be ready before StartSelectionCommand is sent. A control without
                // IAsyncInitialized is sent to at once.
                await control.WaitForInitializationAsync();
            }
            CommunicationChannel.Send(new StartSelectionCommand(new WebLocalizationService().GetSelectionLocalizationData(), variables)
            {
                HelperHost = WebSelectionHelperHost.WebViewHelperWindow,
                SelectionType = helperType
            });
        }
        catch (Exception ex)
        {
            // Failures are traced and swallowed, so callers awaiting this method never see an
            // exception.
            ex.Trace();
        }
    }

    /// <summary>
    /// Escape cancels, Enter confirms, F2 pauses, as on the other helpers.
    /// </summary>
    public void KeyPress(KeyboardInputEventArgs args)
    {
        // Keys already handled elsewhere, or pressed while the selection is not interactive, are
        // ignored.
        if (args.Handled || !SelectionInteraction.IsInteractive)
        {
            return;
        }
        switch (args.Key)
        {
            case Key.Escape:
                CancelCommand.Execute(null);
                break;
            case Key.Enter:
                ConfirmCommand.Execute(null);
                break;
            case Key.F2:
                PauseCommand.Execute(null);
                break;
            default:
                // Other keys return before Handled is set, so they pass on to other handlers.
                return;
        }

        args.Handled = true;
    }

    public void KeyPressNonInteractive(KeyboardInputEventArgs args)
    {
    }

    public virtual void MouseClick(MouseInputEventArgs args)
    {
        (Control as ISelectionHelperControl)?.MouseClick(args);
    }

    public void SetStrategy(SelectorStrategy selectorStrategy)
    {
        // With no provider, the menu check marks and the Strategy notice are still updated.
        DriverDescriptorProvider?.SetSelectorStrategy(selectorStrategy);
        foreach (var item in UIFrameworkMenuItems)
        {
            item.IsChecked = item.Value == selectorStrategy;
        }
        NotifyPropertyChanged(nameof(Strategy));
    }

    /// <summary>
    /// The selection changed: whether it can be confirmed is asked again.
    /// </summary>
    public void SelectionUpdated(ISelectionContext selectionContext, ISelectionCustomData customData)
    {
        ConfirmCommand.RaiseCanExecuteChanged();
    }

    public void UpdateNativeScrapingResults(int results)
    {
        NativeScrapingResults = results;
        NotifyPropertyChanged(nameof(NativeScrapingResults));
    }

    public void UpdateComputerVisionResults(ComputerVisionRefreshResponse results)
    {
        // A null response counts as zero results and clears the error.
        ComputerVisionResults = results?.TotalNumberOfElements ?? 0;
        // Any response ends the loading state that SetComputerVision started.
        SetComputerVisionLoading(false);
        UpdateComputerVisionError(results?.ErrorMessage);
        NotifyPropertyChanged(nameof(ComputerVisionResults));
    }

    public void UpdateComputerVisionError(string error)
    {
        ComputerVisionError = error;
        NotifyPropertyChanged(nameof(ComputerVisionError));
    }

    /// <summary>
    /// Marked as not changed by the user, unlike ToggleComputerVision.
    /// </summary>
    public void SetComputerVision(bool value) => SetComputerVision(value, false);

    public bool ToggleComputerVision()
    {
        SetComputerVision(!_isComputerVisionEnabled, true);
        return _isComputerVisionEnabled;
    }

    /// <summary>
    /// The page is started again for the screen it showed, with the variables as they are now.
    /// </summary>
    public Task SelectionReloaded() => EnsureHelperControlInitializedAsync(_helperType, DriverDescriptorProvider?.VariablesProvider?.GetSelectableVariables());

    public virtual void Dispose()
    {
        CommunicationChannel.UnRegisterHandler(RequestTypes.SelectionConfirmedEvent);
        CommunicationChannel.UnRegisterHandler(RequestTypes.SelectionCancelEvent);
        CommunicationChannel.UnRegisterHandler(RequestTypes.PauseSelectionEvent);
        CommunicationChannel.UnRegisterHandler(RequestTypes.SelectionStartValidationEvent);
        CommunicationChannel.UnRegisterHandler(RequestTypes.ToggleCvEvent);
        CommunicationChannel.UnRegisterHandler(RequestTypes.ToggleNativeTextScrappingEvent);
        CommunicationChannel.UnRegisterHandler(RequestTypes.ShowComputerVisionMatchesEvent);
        CommunicationChannel.UnRegisterHandler(RequestTypes.ShowNativeTextMatchesEvent);
        CommunicationChannel.UnRegisterHandler(RequestTypes.HideComputerVisionMatchesEvent);
        CommunicationChannel.UnRegisterHandler(RequestTypes.HideNativeTextMatchesEvent);
        CommunicationChannel.UnRegisterHandler<ChangeUIFrameworkEvent>();
    }

    /// <summary>
    /// Runs from the base constructor, so an override runs before the derived class's constructor
    /// body has set its own fields.
    /// </summary>
    protected virtual void Initialize()
    {
        CommunicationChannel.RegisterHandler(RequestTypes.SelectionConfirmedEvent, (_, _) => Execute(ConfirmCommand));
        CommunicationChannel.RegisterHandler(RequestTypes.SelectionCancelEvent, (_, _) => Execute(CancelCommand));
        CommunicationChannel.RegisterHandler(RequestTypes.PauseSelectionEvent, (_, _) => Execute(PauseCommand));
        CommunicationChannel.RegisterHandler(RequestTypes.SelectionStartValidationEvent, (_, _) => Execute(ValidateSelectionCommand));
        CommunicationChannel.RegisterHandler(RequestTypes.ToggleCvEvent, (_, _) =>
        {
            // Through the provider, which keeps the choice for the next selections.
            DriverDescriptorProvider.ToggleComputerVision();
            return Task.CompletedTask;
        });
        CommunicationChannel.RegisterHandler(RequestTypes.ToggleNativeTextScrappingEvent, (_, _) =>
        {
            IsNativeScrapingEnabled = !IsNativeScrapingEnabled;
            return Task.CompletedTask;
        });
        CommunicationChannel.RegisterHandler(RequestTypes.ShowComputerVisionMatchesEvent, (_, _) => ShowMatchesAsync(DriverDescriptorProvider.GetAllComputerVisionMatchesAsync));
        CommunicationChannel.RegisterHandler(RequestTypes.ShowNativeTextMatchesEvent, (_, _) => ShowMatchesAsync(DriverDescriptorProvider.GetAllNativeTextMatchesAsync));
        // Either hide request clears whatever set is shown, whether computer vision or native
        // text.
        CommunicationChannel.RegisterHandler(RequestTypes.HideComputerVisionMatchesEvent, (_, _) => HideMatches());
        CommunicationChannel.RegisterHandler(RequestTypes.HideNativeTextMatchesEvent, (_, _) => HideMatches());
        CommunicationChannel.RegisterHandler<ChangeUIFrameworkEvent>((_, payload, _) =>
        {
            SetStrategy(payload.Strategy);
            return Task.CompletedTask;
        });
    }

    private static Task Execute(ICommand command)
    {
        command.Execute(null);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Evaluated again on every SelectionUpdated through RaiseCanExecuteChanged.
    /// </summary>
    private bool CanConfirm() => AllowEmptySelection || _selectionActions.GetSelectionContext()?.Elements?.Any() == true;

    /// <summary>
    /// Each application of the selection is validated.
    /// </summary>
    private async Task ValidateAsync()
    {
        // Copied to a list before the first await, so changes to the context during validation do
        // not affect the loop. With no context, nothing is validated.
        foreach (var application in _selectionActions.GetSelectionContext()?.Applications?.ToList() ?? new List<IDescriptorElement>())
        {
            await _selectionActions.Validate(application);
        }
    }

    /// <summary>
    /// Turned on, computer vision reads the application first; it is loading until the provider
    /// reports the results.
    /// </summary>
    private void SetComputerVision(bool value, bool isUserChanged)
    {
        // Calls with the current value send nothing and raise no notice.
        if (_isComputerVisionEnabled == value)
        {
            return;
        }
        _isComputerVisionEnabled = value;
        NotifyPropertyChanged(nameof(IsComputerVisionEnabled));
        // Turning it off only updates the flag; nothing is sent to the provider.
        if (value)
        {
            SetComputerVisionLoading(true);
            ProcessCustomDataAsync(new ComputerVisionCustomData { IsEnabled = true, IsUserChanged = isUserChanged }).DoNotAwait();
        }
    }

    private void SetComputerVisionLoading(bool value)
    {
        _isComputerVisionLoading = value;
        NotifyPropertyChanged(nameof(IsComputerVisionLoading));
    }

    /// <summary>
    /// The custom data goes to the provider with the application of the selection; with none there
    /// is nothing to read.
    /// </summary>
    private async Task ProcessCustomDataAsync(ISelectionCustomData customData)
    {
        var application = _selectionActions.GetSelectionContext()?.Applications?.FirstOrDefault();
        if (application == null)
        {
            // Without this, loading would stay on, because no results will arrive to clear it.
            if (customData is ComputerVisionCustomData)
            {
                SetComputerVisionLoading(false);
            }
            return;
        }
        await _selectionActions.ProcessCustomDataAsync(application, customData);
    }

    /// <summary>
    /// Hides the previous set first, so at most one set of matches is drawn at a time.
    /// </summary>
    private async Task ShowMatchesAsync(Func<CancellationToken, Task<IEnumerable<IDescriptorElement>>> getMatches)
    {
        await HideMatches();
        // A null or empty result shows nothing and leaves no matches recorded.
        var matches = (await getMatches(CancellationToken.None))?.ToList();
        if (matches?.Count > 0)
        {
            _shownMatches = matches;
            await SelectionInteraction.ShowCustomElementsAsync(matches);
        }
    }

    private Task HideMatches()
    {
        if (_shownMatches != null)
        {
            SelectionInteraction.HideCustomElements(_shownMatches);
            _shownMatches = null;
        }
        return Task.CompletedTask;
    }
}
