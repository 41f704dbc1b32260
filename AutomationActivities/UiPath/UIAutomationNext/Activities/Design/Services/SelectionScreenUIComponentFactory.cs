using System;
using System.Drawing;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Controls;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;
using UiPath.UIAutomationNext.Activities.Design.WebView;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.Semantic.Activities.Contracts.Services;
using UiPath.Semantic.Activities.Contracts.Wingman;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Builds the view models of the desktop selection screen. With the web view flag on, the
/// selection window is drawn by a web view control that talks to its view model over a channel of
/// its own; otherwise it is the classic WPF overlay.
/// </summary>
internal class SelectionScreenUIComponentFactory : ISelectionScreenUIComponentFactory
{
    private readonly IDispatcherService _dispatcherService;
    private readonly ITargetingMethodsService _targetingMethodsService;
    private readonly IStudioService _studioService;
    private readonly IUserSettingsService _userSettingsService;
    private readonly IFeaturesService _featuresService;
    private readonly IProcessService _processService;
    private readonly ISelectionService _selectionService;
    private readonly ISelectorService _selectorService;
    private readonly IArgumentStringViewService _argumentStringViewService;
    private readonly IProcessUserSettingsService _processUserSettingsService;
    private readonly IServiceResolver _serviceResolver;

    public SelectionScreenUIComponentFactory(IDispatcherService dispatcherService, ITargetingMethodsService targetingMethodsService,
        IStudioService studioService, IUserSettingsService userSettingsService, IWindowService windowService, IFeaturesService featuresService,
        IProcessService processService, ISelectionProcessingService selectionProcessingService, ISelectionService selectionService,
        ISelectorService selectorService, IArgumentStringViewService argumentStringViewService, IProcessUserSettingsService processUserSettingsService,
        IDriverAsyncService driverAsyncService, IServiceResolver serviceResolver)
    {
        _dispatcherService = dispatcherService;
        _targetingMethodsService = targetingMethodsService;
        _studioService = studioService;
        _userSettingsService = userSettingsService;
        _featuresService = featuresService;
        _processService = processService;
        _selectionService = selectionService;
        _selectorService = selectorService;
        _argumentStringViewService = argumentStringViewService;
        _processUserSettingsService = processUserSettingsService;
        _serviceResolver = serviceResolver;
    }

    public IDriverActionPickerViewModel CreateActionPicker()
        => new ActionPickerControlViewModel(_dispatcherService, _targetingMethodsService, _selectionService, _studioService);

    public ITargetAnchorableEditorViewModel CreateSelectionEditor(IDriverDescriptorProvider driverDescriptorProvider, ISelectionInteraction selectionInteraction, ISelectionActions selectionActions)
    {
        var viewModel = new SelectionEditorViewModel(this, driverDescriptorProvider, selectionInteraction, selectionActions);
        // The view is built whatever the web view flag: the classic editor window shows it, and so
        // does the extraction wizard's next link window.
        _ = new SelectionEditorControl(viewModel);
        return viewModel;
    }

    /// <summary>
    /// The offline editor is the web editor alone: its web view control, marked offline, carries
    /// its own channel.
    /// </summary>
    public ITargetAnchorableOfflineEditorViewModel CreateOfflineEditor(IServiceResolver serviceResolver, SelectionActivityType activityType, IVariablesProvider variablesProvider)
    {
        var loggerFactory = serviceResolver.Get<ITaggedLoggerFactory>();
        var channel = new CommunicationChannel(null, loggerFactory.Create<CommunicationChannel>());
        var viewModel = new WebViewOfflineTargetEditorViewModel(serviceResolver, activityType, variablesProvider, _processUserSettingsService, channel);
        _ = new WebViewSelectionControl(viewModel, channel, true, false, loggerFactory);
        return viewModel;
    }

    public ISelectionWindowViewModel CreateSelectionWindow(SizeF size)
    {
        if (_featuresService?.EnableSelectionHelperWebView != true)
        {
            return new SelectionWindowViewModel { Size = size };
        }

        var loggerFactory = _serviceResolver.Get<ITaggedLoggerFactory>();
        // The web view control carries the channel over its own in-process port.
        var channel = new CommunicationChannel(null, loggerFactory.Create<CommunicationChannel>());
        var viewModel = new WebViewSelectionWindowViewModel(channel, loggerFactory) { Size = size };
        _ = new WebViewSelectionControl(viewModel, channel, false, true, loggerFactory);
        return viewModel;
    }

    /// <summary>
    /// The helper is a web page in a web view control of its own, talking to its view model over
    /// its own channel; the selection's actions object is the selection itself.
    /// </summary>
    public ISelectionHelperViewModel CreateSelectionHelper(IDriverDescriptorProvider driverDescriptorProvider, ISelectionInteraction selectionInteraction, ISelectionActions selectionActions)
    {
        var loggerFactory = _serviceResolver.Get<ITaggedLoggerFactory>();
        var channel = new CommunicationChannel(null, loggerFactory.Create<CommunicationChannel>());
        var viewModel = new WebViewSelectionHelperViewModel(selectionInteraction, selectionActions, selectionActions as ISelection, driverDescriptorProvider,
            _processService, _userSettingsService, _dispatcherService, _studioService, _targetingMethodsService, _serviceResolver.Get<IDriverAsyncBrowserService>(),
            channel, loggerFactory.Create<WebViewSelectionHelperViewModel>(), _serviceResolver.Get<IExtractorService>(), _serviceResolver.Get<IPromptToActivitiesGeneratorService>(),
            _serviceResolver.Get<IDomainParserService>(), _serviceResolver.Get<IUIATelemetryService>(), _serviceResolver.Get<IActivityActionService>(), _featuresService, _processUserSettingsService);
        _ = new WebViewSelectionControl(viewModel, channel, false, false, loggerFactory);
        return viewModel;
    }

    /// <summary>
    /// With the web view flag on, the target's panel is shown by the web editor, which finds it by
    /// its identifier.
    /// </summary>
    public TargetViewModel CreateTarget(IDriverDescriptorProvider driverDescriptorProvider, ISelectionInteraction selectionInteraction, ISelectionActions selectionActions, bool resizeWindowOnExpandChange = true)
        => _featuresService?.EnableSelectionHelperWebView == true
            ? new WebTargetViewModel(_argumentStringViewService, _selectorService, driverDescriptorProvider.VariablesProvider, selectionActions, driverDescriptorProvider, selectionInteraction)
            : new TargetViewModel(_argumentStringViewService, _selectorService, driverDescriptorProvider.VariablesProvider, selectionActions);
}
