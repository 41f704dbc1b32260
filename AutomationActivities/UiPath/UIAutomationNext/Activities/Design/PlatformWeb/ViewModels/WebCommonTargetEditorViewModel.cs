/*
 * Connects a web-based target editor to the designer's target view models through a message
 * channel. The constructor registers one handler per editor event and subscribes to changes in the
 * shared target collection, and Dispose removes exactly those registrations. Most events carry an
 * identifier that is matched to a WebTargetViewModel; unknown identifiers are logged and the event
 * is dropped. Variable events go through the variables provider, are answered with a success or
 * failure DTO, and are followed by a push of the refreshed variable list. Refresh sends the
 * current web targets to the editor after collection changes, expansion changes and successful
 * advanced-editor edits.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.UIEvents;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Events;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;

/// <summary>
/// Keeps at most one selector editor open at a time and tracks it in _selectorEditor.
/// </summary>
internal class WebCommonTargetEditorViewModel : IDisposable
{
    private readonly ICommunicationChannel _communicationChannel;
    private readonly IVariablesProvider _variablesProvider;
    private readonly IArgumentStringViewService _argumentStringViewService;
    private readonly ISelectorService _selectorService;
    private readonly ISelectionInteraction _selectionInteraction;
    private readonly IAdvancedAnalysisProvider _advancedAnalysisProvider;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IBaseLogger _logger;
    /// <summary>
    /// Collection supplied by the caller; this class reads it, subscribes to its CollectionChanged
    /// event and changes individual targets, but never adds or removes items itself.
    /// </summary>
    private readonly ObservableCollection<TargetViewModel> _targetViewModels;
    /// <summary>
    /// Non-null only while an advanced selector editor session is running; OnOpenAdvancedEditor
    /// uses it as a guard and clears it in its finally block.
    /// </summary>
    private ISelectorEditorViewModel _selectorEditor;

    public WebCommonTargetEditorViewModel(ObservableCollection<TargetViewModel> targetViewModels,
        IVariablesProvider variablesProvider,
        ICommunicationChannel communicationChannel,
        IArgumentStringViewService argumentStringViewService,
        ISelectorService selectorService,
        IAdvancedAnalysisProvider advancedAnalysisProvider,
        ISelectionInteraction selectionInteraction,
        IDriverAsyncService driverAsyncService,
        IBaseLogger logger)
    {
        _communicationChannel = communicationChannel;
        _argumentStringViewService = argumentStringViewService;
        _selectorService = selectorService;
        _targetViewModels = targetViewModels;
        _variablesProvider = variablesProvider;
        _advancedAnalysisProvider = advancedAnalysisProvider;
        _selectionInteraction = selectionInteraction;
        _driverAsyncService = driverAsyncService;
        _logger = logger;
        // Runs after every field is assigned, because the registered handlers use those fields.
        Initialize();
    }

    public void Refresh()
    {
        // Only WebTargetViewModel items are sent; other TargetViewModel types are filtered out. A
        // null collection still produces a command, built from an empty array.
        var webModels = _targetViewModels?.OfType<WebTargetViewModel>().ToArray() ??
                Enumerable.Empty<WebTargetViewModel>().ToArray();
        var refreshCommand = RefreshEditorCommand.From(webModels);
        _communicationChannel.Send(refreshCommand);
    }

    /// <summary>
    /// Undoes every registration made in Initialize, including the string-keyed one. Any handler
    /// added there needs a matching removal here.
    /// </summary>
    public void Dispose()
    {
        _communicationChannel.UnRegisterHandler<ShowMatchesEvent>();
        _communicationChannel.UnRegisterHandler<HideMatchesEvent>();
        _communicationChannel.UnRegisterHandler<TargetDeleteEvent>();
        _communicationChannel.UnRegisterHandler<TargetExpandEvent>();
        _communicationChannel.UnRegisterHandler<AddVariableEvent>();
        _communicationChannel.UnRegisterHandler<ModifyVariableNameEvent>();
        _communicationChannel.UnRegisterHandler<ModifyVariableDefaultValueEvent>();
        _communicationChannel.UnRegisterHandler<VariableAddedEvent>();
        // This key must match the string used for registration in Initialize exactly.
        _communicationChannel.UnRegisterHandler("target.update.event");
        _communicationChannel.UnRegisterHandler<RefreshImageEvent>();
        _communicationChannel.UnRegisterHandler<OpenAdvancedEditorEvent>();
        _targetViewModels.CollectionChanged -= OnTargetCollectionChanged;
    }

    private void Initialize()
    {
        _communicationChannel.RegisterHandler<ShowMatchesEvent>(OnShowMatches);
        _communicationChannel.RegisterHandler<HideMatchesEvent>(OnHideMatches);
        _communicationChannel.RegisterHandler<TargetDeleteEvent>(OnTargetDeleted);
        _communicationChannel.RegisterHandler<TargetExpandEvent>(OnTargetExpanded);
        _communicationChannel.RegisterHandler<AddVariableEvent>(OnAddVariable);
        _communicationChannel.RegisterHandler<ModifyVariableNameEvent>(OnModifyVariableName);
        _communicationChannel.RegisterHandler<ModifyVariableDefaultValueEvent>(OnModifyVariableDefaultValue);
        _communicationChannel.RegisterHandler<VariableAddedEvent>(OnVariableAdded);
        // Registered by message name rather than by payload type, so OnTargetUpdated gets the raw
        // message and extracts the TargetDto itself.
        _communicationChannel.RegisterHandler("target.update.event", OnTargetUpdated);
        _communicationChannel.RegisterHandler<RefreshImageEvent>(OnRefreshImage);
        _communicationChannel.RegisterHandler<OpenAdvancedEditorEvent>(OnOpenAdvancedEditor);

        _targetViewModels.CollectionChanged += OnTargetCollectionChanged;
    }

    /// <summary>
    /// Always replies. For an unknown identifier it echoes the received DTO unchanged. For a known
    /// target it applies the DTO and then replies with a DTO rebuilt from the view model, so the
    /// editor sees the state the model actually holds after Update.
    /// </summary>
    private Task OnTargetUpdated(UIAMessage message, ICommunicationChannel communicationChannel)
    {
        var targetDto = message.Get<TargetDto>();
        if (!TryFindViewModel(targetDto.Identifier, out var targetViewModel))
        {
            communicationChannel.Reply(message, targetDto);
            return Task.CompletedTask;
        }

        targetViewModel.Update(targetDto);

        communicationChannel.Reply(message, TargetDto.FromViewModel(targetViewModel));

        return Task.CompletedTask;
    }

    /// <summary>
    /// This handler and the delete, expand, show-matches and hide-matches handlers send no reply.
    /// They act only when the identifier resolves to a target.
    /// </summary>
    private Task OnRefreshImage(UIAMessage message, RefreshImageEvent payload,
        ICommunicationChannel communicationChannel)
    {
        _logger.Debug?.Write("Refresh image received.");
        if (!TryFindViewModel(payload.Identifier, out var model))
        {
            return Task.CompletedTask;
        }

        model.RefreshImageAction();

        return Task.CompletedTask;
    }

    private Task OnTargetDeleted(UIAMessage message, TargetDeleteEvent payload,
        ICommunicationChannel communicationChannel)
    {
        _logger.Debug?.Write("Target delete received.");
        if (!TryFindViewModel(payload.Identifier, out var model))
        {
            return Task.CompletedTask;
        }

        model.Delete();

        return Task.CompletedTask;
    }

    private Task OnTargetExpanded(UIAMessage message, TargetExpandEvent payload,
        ICommunicationChannel communicationChannel)
    {
        _logger.Debug?.Write("Target expand received.");
        if (!TryFindViewModel(payload.Identifier, out var model))
        {
            return Task.CompletedTask;
        }

        // The expansion state is stored on the model, and then every web target is resent, not
        // only this one.
        model.IsExpanded = payload.IsExpanded;
        Refresh();

        return Task.CompletedTask;
    }

    private Task OnShowMatches(UIAMessage message, ShowMatchesEvent payload,
        ICommunicationChannel communicationChannel)
    {
        _logger.Debug?.Write("Show matches received.");
        if (!TryFindViewModel(payload.Identifier, out var model))
        {
            return Task.CompletedTask;
        }

        model.ShowMatches(payload.SearchStep);

        return Task.CompletedTask;
    }

    private Task OnHideMatches(UIAMessage message, HideMatchesEvent payload,
        ICommunicationChannel communicationChannel)
    {
        _logger.Debug?.Write("Hide matches received.");
        if (!TryFindViewModel(payload.Identifier, out var model))
        {
            return Task.CompletedTask;
        }

        model.HideMatches();


        return Task.CompletedTask;
    }

    /// <summary>
    /// A name fails validation if it already exists or if the provider rejects it; both cases get
    /// the invalid-name reply. An exception from the provider gets the generic error reply. The
    /// success reply goes out before the variable list is refreshed.
    /// </summary>
    private Task OnAddVariable(UIAMessage message, AddVariableEvent payload,
        ICommunicationChannel communicationChannel)
    {
        try
        {
            if (!ValidVariableName(payload.Name))
            {
                communicationChannel.Reply(message,
                        ProcessVariableDto.Fail(UiPath_UIAutomationNext.VariableSaveInvalidNameError));
                return Task.CompletedTask;
            }

            // The value type is always string, whatever is in the payload; payload.VariableType is
            // passed as a separate argument.
            _variablesProvider.AddVariable(new VariableInfo(payload.Name, payload.DefaultValue, typeof(string), payload.VariableType));

            communicationChannel.Reply(message, ProcessVariableDto.Success());

            RefreshVariables();
        }
        catch
        {
            communicationChannel.Reply(message,
                    ProcessVariableDto.Fail(UiPath_UIAutomationNext.VariableSaveGenericError));
        }

        return Task.CompletedTask;
    }

    private Task OnModifyVariableName(UIAMessage message, ModifyVariableNameEvent payload,
        ICommunicationChannel communicationChannel)
    {
        try
        {
            // Only the new name is validated here. If the provider throws while renaming, for
            // example because the old name does not exist, the catch replies with the generic
            // error.
            if (!ValidVariableName(payload.NewName))
            {
                communicationChannel.Reply(message,
                        ProcessVariableDto.Fail(UiPath_UIAutomationNext.VariableSaveInvalidNameError));
                return Task.CompletedTask;
            }

            _variablesProvider.UpdateVariableName(payload.Name, payload.NewName);

            communicationChannel.Reply(message, ProcessVariableDto.Success());

            RefreshVariables();
        }
        catch
        {
            communicationChannel.Reply(message,
                    ProcessVariableDto.Fail(UiPath_UIAutomationNext.VariableSaveGenericError));
        }

        return Task.CompletedTask;
    }

    private Task OnModifyVariableDefaultValue(UIAMessage message, ModifyVariableDefaultValueEvent payload,
        ICommunicationChannel communicationChannel)
    {
        try
        {
            // An unknown variable name is answered with the generic error, not the invalid-name
            // error.
            if (!_variablesProvider.TryGetVariable(payload.Name, out var variable))
            {
                communicationChannel.Reply(message,
                        ProcessVariableDto.Fail(UiPath_UIAutomationNext.VariableSaveGenericError));
                return Task.CompletedTask;
            }

            object value = payload.DefaultValue;
            // Only int variables are converted. For example, "42" becomes 42, while "abc" makes
            // Convert.ToInt32 throw, and the catch answers with the generic error. Variables of
            // every other type get the payload value as it arrived.
            if (variable.Type == typeof(int))
            {
                value = Convert.ToInt32(payload.DefaultValue);
            }       

            _variablesProvider.UpdateVariableDefaultValue(payload.Name, value);

            communicationChannel.Reply(message, ProcessVariableDto.Success());

            RefreshVariables();
        }
        catch
        {
            communicationChannel.Reply(message,
                    ProcessVariableDto.Fail(UiPath_UIAutomationNext.VariableSaveGenericError));
        }

        return Task.CompletedTask;
    }

    private Task OnVariableAdded(UIAMessage message, VariableAddedEvent payload,
        ICommunicationChannel communicationChannel)
    {
        // Forwards the variable details to the matching target as VariableAddedEventArgs and sends
        // no reply.
        if (!TryFindViewModel(payload.Identifier, out var model))
        {
            return Task.CompletedTask;
        }

        model.NotifyVariableAdded(new VariableAddedEventArgs(payload.VariableName, payload.OldVariableName,
            payload.ReplacedText, payload.IsEditMode));

        return Task.CompletedTask;
    }

    private async Task OnOpenAdvancedEditor(UIAMessage message, OpenAdvancedEditorEvent payload,
        ICommunicationChannel communicationChannel)
    {
        // A second request while a session is open throws before any logging or state change.
        if (_selectorEditor != null)
        {
            throw new InvalidOperationException("Advanced editor is already open");
        }

        _logger.Debug?.Write($"Opening advanced editor for target with id: {payload.Identifier} and with selector type = {payload.SelectorType} ");

        if (!TryFindViewModel(payload.Identifier, out var model))
        {
            // Lists every known identifier to help diagnose mismatches. Returning here skips the
            // NavigateBackCommand that a completed session sends.
            var viewModelIds = string.Join(" ", _targetViewModels.OfType<WebTargetViewModel>().Select(vm => vm.Identifier));
             _logger.Error?.Write($"Target with id {payload.Identifier} not found, available ids: {viewModelIds}");
            return;
        }
        
        // Scope selectors open the raw editor. Every other selector type, Strict and Fuzzy
        // included, opens the advanced editor, which also gets the analysis, selection, driver and
        // logger services.
        if (payload.SelectorType == SelectorType.Scope)
        {
            _selectorEditor = new RawSelectorEditorViewModel(payload.SelectorType, model.TargetDescriptor, communicationChannel, model.VariablesProvider, _argumentStringViewService, _selectorService);
        }
        else
        {
            _selectorEditor = new AdvancedSelectorEditorViewModel(payload.SelectorType, _argumentStringViewService, model.VariablesProvider, model.TargetDescriptor, communicationChannel, _advancedAnalysisProvider, _selectionInteraction, _selectorService, _driverAsyncService, _logger);
        }

        try
        {
            model.HideMatches();
            var result = await _selectorEditor.OpenAsync();
            // On success, the selector type in the result, not the one requested, decides which
            // field is written. Strict and Fuzzy are mutually exclusive: enabling one disables the
            // other. Scope leaves both enable flags as they were.
            if (result.IsSuccessful)
            {
                // Set only on the success path, but cleared in finally on every path.
                model.IsBusy = true;
                if (result.SelectorType == SelectorType.Scope)
                {
                    model.ScopeSelector.Text = result.Selector;
                }
                else if (result.SelectorType == SelectorType.Strict)
                {
                    model.Selector.Text = result.Selector;
                    model.Selector.IsSelectorEnabled = true;
                    model.FuzzySelector.IsSelectorEnabled = false;
                }
                else if (result.SelectorType == SelectorType.Fuzzy)
                {
                    model.FuzzySelector.Text = result.Selector;
                    model.FuzzySelector.IsSelectorEnabled = true;
                    model.Selector.IsSelectorEnabled = false;
                }
                // The updated target is resent to the editor only after the model has applied the
                // changes.
                await model.ApplyChanges();
                Refresh();
            }

        }
        finally
        {
            // Runs even when OpenAsync or ApplyChanges throws, so the editor is disposed and the
            // guard field is cleared, and a later request is not rejected.
            _selectorEditor.Dispose();
            _selectorEditor = null;
            model.IsBusy = false;

        }
        // Sent after a session that succeeds or is cancelled, but not when an exception leaves the
        // try block.
        _communicationChannel.Send(new NavigateBackCommand());

    }

    /// <summary>
    /// Every kind of collection change, whether add, remove, replace, move or reset, triggers a
    /// full Refresh.
    /// </summary>
    private void OnTargetCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Refresh();
    }

    private bool TryFindViewModel(string identifier, out WebTargetViewModel control)
    {
        // Uses ordinal string equality and takes the first match, so when identifiers are
        // duplicated only the earliest target in the collection is ever reached.
        control = _targetViewModels.OfType<WebTargetViewModel>().FirstOrDefault(f => f.Identifier == identifier);
        var success = control != null;
        if (!success)
        {
            _logger.Debug?.Write("Unable to find control with identifier = " + identifier);
        }

        return success;
    }

    private void RefreshVariables()
    {
        // When no provider was supplied, the method returns without sending anything.
        if (_variablesProvider == null)
            return;

        var selectableVariables = _variablesProvider.GetSelectableVariables();
        var refreshVariablesCommand = RefreshVariablesCommand.From(selectableVariables);
        _communicationChannel.Send(refreshVariablesCommand);
    }

    /// <summary>
    /// Checks existence before asking the provider about syntax. For example, adding "x" when "x"
    /// already exists fails even though the name is well formed, and renaming a variable to its own
    /// current name fails for the same reason.
    /// </summary>
    private bool ValidVariableName(string variableName)
    {
        if (_variablesProvider.TryGetVariable(variableName, out var _))
        {
            return false;
        }

        if (!_variablesProvider.IsValidVariableName(variableName))
        {
            return false;
        }

        return true;
    }
}
