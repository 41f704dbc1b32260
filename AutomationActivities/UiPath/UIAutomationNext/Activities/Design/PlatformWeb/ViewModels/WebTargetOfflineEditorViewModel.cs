using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Constants;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;

/// <summary>
/// Edits a target and its anchors without their application, in the web editor: a copy of the
/// target is edited, one web target view model an element, through the common target editor over
/// the channel; a confirmation writes the edits into the copy, whose elements GetElements returns.
/// </summary>
internal abstract class WebTargetOfflineEditorViewModel : ITargetAnchorableOfflineEditorViewModel, IDisposable
{
    private readonly IServiceResolver _serviceResolver;
    private readonly IVariablesProvider _variablesProvider;
    private readonly IFeaturesService _featuresService;
    private readonly IProcessUserSettingsService _processUserSettings;
    private readonly IArgumentStringViewService _argumentStringViewService;
    private readonly ISelectorService _selectorService;
    private readonly IWebLocalizationService _localizationService;
    private TargetAnchorable _target;
    private ICommunicationChannel _communicationChannel;
    private WebCommonTargetEditorViewModel _targetEditor;

    protected WebTargetOfflineEditorViewModel(IServiceResolver serviceResolver, IVariablesProvider variablesProvider, SelectionActivityType selectionActivityType)
    {
        _serviceResolver = serviceResolver;
        _variablesProvider = variablesProvider;
        _featuresService = serviceResolver.Get<IFeaturesService>();
        _processUserSettings = serviceResolver.Get<IProcessUserSettingsService>();
        _argumentStringViewService = serviceResolver.Get<IArgumentStringViewService>();
        _selectorService = serviceResolver.Get<ISelectorService>();
        _localizationService = new WebLocalizationService();
        SelectionActivityType = selectionActivityType;
    }

    /// <summary>
    /// The target first, then its anchors in their order.
    /// </summary>
    public ObservableCollection<TargetViewModel> TargetViewModels { get; } = new();

    public ISelectionControl Control { get; set; }

    public IWindow Window { get; set; }

    public SelectionActivityType SelectionActivityType { get; set; }

    /// <summary>
    /// Only a target that takes anchors has a scope selector of its own.
    /// </summary>
    public bool HasScopeSelector => TargetDescriptor?.Element is ITargetAnchorable;

    public ITargetDescriptorElement TargetDescriptor => TargetViewModels.FirstOrDefault(vm => vm.IsTarget)?.TargetDescriptor;

    /// <summary>
    /// The edits are written only when the user confirms them.
    /// </summary>
    public bool EnableAutoApplyChanges => false;

    public bool HasValidConfiguration => TargetViewModels.Count > 0 && TargetViewModels.All(vm => !vm.HasInvalidSelector);

    protected IWindowService WindowService => _serviceResolver.Get<IWindowService>();

    protected bool IsNewExperienceEnabled => _featuresService.EnableSelectionHelperWebView;

    /// <summary>
    /// A null target leaves the editor empty.
    /// </summary>
    public virtual void Initialize(ITargetAnchorable target)
    {
        TargetViewModels.Clear();
        _target = target?.DeepCopy();
        if (_target == null)
            return;

        TargetViewModels.Add(CreateTargetViewModel(_target));
        _target.Anchors.ForEach(anchor => TargetViewModels.Add(CreateTargetViewModel(anchor)));
    }

    /// <summary>
    /// The elements left in the editor, in the application given, or in none.
    /// </summary>
    public IEnumerable<IElementInfo> GetElements(ITargetApp targetApp = null)
    {
        var application = targetApp == null ? null : new ApplicationDescriptorElement(targetApp);
        return TargetViewModels
            .Select(vm => (IElementInfo)new ElementInfo(application, vm.TargetDescriptor, vm.IsTarget ? ElementType.Target : ElementType.Anchor, ElementStatus.Valid))
            .ToList();
    }

    /// <summary>
    /// Whatever the reason, the element's panel is the one expanded in the web editor.
    /// </summary>
    public void SelectElement(ITargetDescriptorElement element, SelectElementReason reason)
    {
        TargetViewModels.OfType<WebTargetViewModel>().ForEach(vm => vm.IsExpanded = vm.TargetDescriptor?.Element == element?.Element);
        _targetEditor?.Refresh();
    }

    /// <summary>
    /// The element was made text-change resilient: its panel reads the fuzzy selector and its text
    /// check again, and is the one shown.
    /// </summary>
    public void ConvertToTextChangeResilient(ITargetDescriptorElement element)
    {
        TargetViewModels.FirstOrDefault(vm => vm.TargetDescriptor?.Element == element?.Element)?.RefreshFuzzyChecks();
        SelectElement(element, SelectElementReason.HighlightSelected);
    }

    public void SelectionInitialized(ISelectionContext context) => SelectionUpdated(context, null);

    public void SelectionUpdated(ISelectionContext context, ISelectionCustomData customData)
        => TargetViewModels.ForEach(vm => vm.SelectionUpdated(context, customData));

    /// <summary>
    /// Every element is written, even after one fails; true when all were.
    /// </summary>
    public async Task<bool> ApplyChanges()
    {
        var applied = true;
        foreach (var targetViewModel in TargetViewModels.ToList())
        {
            applied &= await targetViewModel.ApplyChanges();
        }
        return applied;
    }

    public MessageBoxResult ConfirmSaveChanges() => WindowService.ShowSaveChangesQuestion();

    public void Unload()
    {
        TargetViewModels.ForEach(vm => vm.Unload());
        Dispose();
    }

    public virtual void Dispose()
    {
        TargetViewModels.ForEach(vm => vm.Dispose());
    }

    /// <summary>
    /// The common editor handles the target messages of the channel from its creation on.
    /// </summary>
    protected WebCommonTargetEditorViewModel GetTargetEditor(ICommunicationChannel communicationChannel)
    {
        var loggerFactory = _serviceResolver.Get<ITaggedLoggerFactory>();
        // Without the application there is no selection to highlight in and no node to analyse.
        return new WebCommonTargetEditorViewModel(TargetViewModels, _variablesProvider, communicationChannel, _argumentStringViewService,
            _selectorService, null, null, _serviceResolver.Get<IDriverAsyncService>(), loggerFactory.Create<WebCommonTargetEditorViewModel>());
    }

    protected virtual void SubscribeToCommunicationChannel(ICommunicationChannel communicationChannel, WebCommonTargetEditorViewModel targetEditor)
    {
        _communicationChannel = communicationChannel;
        _targetEditor = targetEditor;
        communicationChannel.RegisterHandler(RequestTypes.SelectionConfirmedEvent, OnConfirmedSelection);
    }

    protected void UnsubscribeFromCommunicationChannel(ICommunicationChannel communicationChannel)
    {
        communicationChannel.UnRegisterHandler(RequestTypes.SelectionConfirmedEvent);
    }

    protected virtual async Task OnConfirmedSelection(UIAMessage message, ICommunicationChannel communicationChannel)
    {
        await ApplyChanges();
    }

    protected abstract Task ShowEnableNewExperienceMessage();

    /// <summary>
    /// The switch is the designer's own: the helper of every later selection follows it.
    /// </summary>
    protected Task OnToggleEnableNewExperience()
    {
        Features.EnableSelectionHelperWebView = !Features.EnableSelectionHelperWebView;
        _communicationChannel?.Send(GetRefreshHelperCommand());
        return ShowEnableNewExperienceMessage();
    }

    protected Task OnDismissNewExperienceBanner()
    {
        _processUserSettings.IsNewExperienceBannerDismissed = true;
        return Task.CompletedTask;
    }

    protected StartSelectionCommand GetStartSelectionCommand(WebSelectionHelperHost helperHost)
    {
        return new StartSelectionCommand(_localizationService.GetSelectionLocalizationData(), _variablesProvider?.GetSelectableVariables())
        {
            HelperHost = helperHost,
            SelectionType = SelectionScreenType.Default
        };
    }

    protected RefreshEditorCommand GetRefreshEditorCommand() => RefreshEditorCommand.From(TargetViewModels.OfType<WebTargetViewModel>().ToArray());

    protected RefreshHelperCommand GetRefreshHelperCommand()
    {
        return new RefreshHelperCommand
        {
            ActivityType = SelectionActivityType,
            CanConfirm = HasValidConfiguration,
            IsNewExperienceEnabled = IsNewExperienceEnabled
        };
    }

    /// <summary>
    /// Offline there are no selection actions: the edits are not searched for again. An element
    /// deleted in the web editor leaves the editor, and an anchor its target too.
    /// </summary>
    private TargetViewModel CreateTargetViewModel(ITarget element)
    {
        var targetViewModel = new WebTargetViewModel(_argumentStringViewService, _selectorService, _variablesProvider, null)
        {
            TargetDescriptor = new TargetDescriptorElement(element),
            SelectionActivityType = SelectionActivityType
        };
        targetViewModel.Deleted += (_, _) =>
        {
            TargetViewModels.Remove(targetViewModel);
            if (element.IsAnchor())
                _target.Anchors = _target.Anchors.Where(anchor => anchor != element).ToList();
        };
        return targetViewModel;
    }
}
