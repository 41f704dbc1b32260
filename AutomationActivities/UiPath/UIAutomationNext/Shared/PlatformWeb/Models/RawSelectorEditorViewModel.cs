/*
 * Backs a raw selector editor that edits one selector of a copied target and is driven by events
 * that arrive over a communication channel. The constructor loads the selector argument that
 * matches the selector type into a FuzzyArgumentSelectorViewModel. It also records baseline values
 * for change detection and registers five event handlers. OpenAsync sends a refresh, then waits on
 * a TaskCompletionSource that only the close handler or disposal completes. Toggling
 * multiple-match mode flips between fuzzy and strict, caching and restoring the fuzzy filters, and
 * applying changes writes a clone of the edited argument back onto the copied target.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Activities;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models.Contracts;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

/// <summary>
/// Raw view model of the selector editor used in the native designer
/// </summary>
internal class RawSelectorEditorViewModel : BaseViewModel, ISelectorEditorViewModel
{
    private readonly ICommunicationChannel _communicationChannel;
    private readonly IVariablesProvider _variablesProvider;
    private readonly IArgumentStringViewService _argumentStringViewService;
    private readonly ISelectorService _selectorService;

    /// <summary>
    /// Baselines captured in Initialize and again at the end of each ApplyChangesAsync; the
    /// Has*Changes properties compare current values against them.
    /// </summary>
    private double _initialAccuracy;
    private GetTextMethod _initialFuzzyCheckTextMethod;
    private string _initialResolvedFuzzyCheckText;
    /// <summary>
    /// Lazily resolved form of FuzzyCheckText; null means GetResolvedFuzzyCheckText must resolve it
    /// again.
    /// </summary>
    private string _resolvedFuzzyCheckText;
    /// <summary>
    /// Holds the fuzzy text while the text method is Native or the editor is in strict mode, so
    /// switching back can restore it.
    /// </summary>
    private string _cachedFuzzyCheckText;
    /// <summary>
    /// Filled by CacheFilters when switching to strict and read back when switching to fuzzy; null
    /// until the first switch to strict.
    /// </summary>
    private double? _cachedAccuracy;
    private GetTextMethod? _cachedFuzzyTextMethod;
    private SelectorType _initialSelectorType;
    /// <summary>
    /// Created on each OpenAsync and completed by CloseAsync or by ResetCompletionSource on
    /// disposal.
    /// </summary>
    private TaskCompletionSource<SelectorEditorResult> _resultCompletionSource;

    /// <inheritdoc />
    public bool CanSave { get; protected set; } = true;

    /// <summary>
    /// Creates a new instance of <see cref="RawSelectorEditorViewModel"/>
    /// </summary>
    public RawSelectorEditorViewModel(
        SelectorType selectorType,
        ITargetDescriptorElement descriptorElement,
        ICommunicationChannel communicationChannel,
        IVariablesProvider variablesProvider,
        IArgumentStringViewService argumentStringViewService,
        ISelectorService selectorService)
    {
        // Target holds the DeepCopy result, and every later read and write, including
        // UpdateSelectorArgument, goes through Target.
        Target = descriptorElement.Element.DeepCopy();
        _communicationChannel = communicationChannel;
        _variablesProvider = variablesProvider;
        _argumentStringViewService = argumentStringViewService;
        _selectorService = selectorService;

        IsTarget = descriptorElement.Element.IsTarget();

        SelectorType = selectorType;
        Selector = new FuzzyArgumentSelectorViewModel(argumentStringViewService, selectorService);

        // Must run after SelectorType and Selector are set, because Initialize reads both to
        // choose and load the argument.
        Initialize(variablesProvider);
    }

    /// <inheritdoc />
    public virtual SelectorEditorType EditorType => SelectorEditorType.Raw;

    /// <summary>
    /// The type of selector
    /// </summary>
    public SelectorType SelectorType { get; private set; }

    /// <summary>
    /// The selector view model used for editing the selector string data
    /// </summary>
    public FuzzyArgumentSelectorViewModel Selector { get; }

    /// <summary>
    /// The fuzzy check accuracy threshold
    /// </summary>
    public virtual double Accuracy
    {
        get => Target.FuzzyAccuracy;
        set
        {
            // Differences under 0.01 are ignored; for example, going from 0.505 to 0.51 keeps the
            // old value and raises no notification.
            if (Math.Abs(Target.FuzzyAccuracy - value) < 0.01)
                return;

            Target.FuzzyAccuracy = value;
            // Only HasAccuracyChanges is notified, not Accuracy itself.
            OnPropertyChanged(nameof(HasAccuracyChanges));
        }
    }

    /// <summary>
    /// The fuzzy check text
    /// </summary>
    public virtual string FuzzyCheckText
    {
        get => Selector.FuzzyCheckText;
        set
        {
            if (Selector.FuzzyCheckText == value)
                return;
            Selector.FuzzyCheckText = value;

            // Clears the resolved text so the next GetResolvedFuzzyCheckText resolves the new
            // value.
            _resolvedFuzzyCheckText = null;
        }
    }

    /// <summary>
    /// The GetText method used for fuzzy text matching
    /// </summary>
    public virtual GetTextMethod FuzzyCheckTextMethod
    {
        get => Selector.FuzzyCheckTextMethod;
        set => Selector.FuzzyCheckTextMethod = value;
    }

    /// <inheritdoc />
    public virtual bool HasChanges => HasSelectorChanges
                                      || HasAccuracyChanges
                                      || IsSelectorTypeChanged;

    /// <inheritdoc />
    public virtual bool HasSelectorChanges => Selector.HasSelectorChanges;

    /// <summary>
    /// Whether the fuzzy check accuracy threshold has changed
    /// </summary>
    public bool HasAccuracyChanges => Math.Abs(Accuracy - _initialAccuracy) > 0.01;

    /// <summary>
    /// Whether the fuzzy check text method has changed
    /// </summary>
    public bool HasFuzzyCheckTextMethodChanges => FuzzyCheckTextMethod != _initialFuzzyCheckTextMethod;

    /// <summary>
    /// Whether the selector type has changed
    /// </summary>
    public bool IsSelectorTypeChanged => SelectorType != _initialSelectorType;

    /// <summary>
    /// Whether the selector corresponds to a target
    /// </summary>
    public bool IsTarget { get; private set; }

    /// <inheritdoc />
    public bool HasFuzzyCheckTextChanges => GetResolvedFuzzyCheckText() != _initialResolvedFuzzyCheckText;

    /// <inheritdoc />
    public string SelectorText => Selector.Text;

    /// <summary>
    /// Holds the target information to display in the editor.
    /// </summary>
    protected ITarget Target { get; }

    /// <inheritdoc />
    public async Task<SelectorEditorResult> OpenAsync()
    {
        // The returned task stays pending until a close event or disposal completes this source.
        _resultCompletionSource = new TaskCompletionSource<SelectorEditorResult>();
        await OnOpenAsync();

        return await _resultCompletionSource.Task;
    }

    /// <inheritdoc />
    protected override void OnDispose()
    {
        base.OnDispose();

        // Unregisters the same five event types that Initialize registered.
        _communicationChannel.UnRegisterHandler<ToggleMultipleMatchModeEvent>();
        _communicationChannel.UnRegisterHandler<UpdateSelectorTextEvent>();
        _communicationChannel.UnRegisterHandler<ValidateAdvancedEditorEvent>();
        _communicationChannel.UnRegisterHandler<UpdateFiltersEvent>();
        _communicationChannel.UnRegisterHandler<CloseAdvancedEditorEvent>();

        // Completes a still-pending OpenAsync with Fail so its awaiter does not wait forever.
        ResetCompletionSource();
    }

    /// <summary>
    /// Called when the editor is opened.
    /// </summary>
    protected virtual Task OnOpenAsync()
    {
        SendRefreshCommand();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Called when the multi match mode is updated
    /// </summary>
    protected virtual Task OnUpdateMultiMatchModeAsync()
    {
        // Only fuzzy selectors are sanitized; text that cannot be parsed is left as typed.
        if (SelectorType == SelectorType.Fuzzy && TrySanitizeSelectorForFuzzy(Selector.Text, out var sanitized))
        {
            Selector.Text = sanitized;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Applies the selector changes, then updates the selector argument on the target argument.
    /// </summary>
    protected Task ApplyChangesAsync(CancellationToken token)
    {
        // For other target types, nothing is applied and the baselines stay as they are.
        if (Target is not IArgumentTarget argumentTarget)
            return Task.CompletedTask;

        if (SelectorType == SelectorType.Fuzzy && TrySanitizeSelectorForFuzzy(Selector.Text, out var sanitized))
        {
            Selector.Text = sanitized;
        }

        Selector.ApplyChanges();

        // Baselines move to the applied values, so the accuracy, method, text and type checks
        // report no changes until the next edit.
        _initialFuzzyCheckTextMethod = FuzzyCheckTextMethod;
        _initialResolvedFuzzyCheckText = GetResolvedFuzzyCheckText();
        _initialAccuracy = Accuracy;
        _initialSelectorType = SelectorType;

        UpdateSelectorArgument(argumentTarget);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Updates the selector argument of the target argument, depending on the selector type.
    /// </summary>
    protected void UpdateSelectorArgument(IArgumentTarget argumentTarget)
    {
        switch (SelectorType)
        {
            case SelectorType.Fuzzy:
                // Each case stores a clone of the edited argument rather than
                // Selector.ArgumentSelector itself.
                argumentTarget.FuzzySelectorArgument = Selector.ArgumentSelector.Clone();
                break;
            case SelectorType.Strict:
                argumentTarget.FullSelectorArgument = Selector.ArgumentSelector.Clone();
                break;
            case SelectorType.Scope:
                // A scope selector on a target that is not ITargetAnchorable is not stored, but
                // selectors are still resolved below.
                if (argumentTarget is ITargetAnchorable targetAnchorable)
                {
                    targetAnchorable.ScopeSelectorArgument = Selector.ArgumentSelector.Clone();
                }
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(SelectorType));
        }

        argumentTarget.ResolveSelectors(_argumentStringViewService, _variablesProvider, false);
    }

    /// <summary>
    /// Sends a refresh command
    /// </summary>
    protected void SendRefreshCommand()
    {
        _communicationChannel.Send(RefreshAdvancedHelperCommand.FromViewModel(this));
    }

    /// <summary>
    /// Resets the fuzzy check text cache
    /// </summary>
    protected virtual void ResetFuzzyCheckTextCache()
    {
        _resolvedFuzzyCheckText = null;
    }

    /// <summary>
    /// Validates the editor before it is closed
    /// </summary>
    protected virtual Task ValidateAsync(CancellationToken token) => ApplyChangesAsync(token);

    /// <summary>
    /// Closes the editor
    /// </summary>
    protected virtual async Task CloseAsync(bool shouldSave, CancellationToken token)
    {
        // Cancelling completes OpenAsync with Fail and applies nothing.
        if (!shouldSave)
        {
            _resultCompletionSource.SetResult(SelectorEditorResult.Fail());
            return;
        }

        // With an invalid selector, a save request returns without completing the source, so
        // OpenAsync keeps waiting.
        if (!CanSave)
            return;

        await SaveAsync(token);

        // OnClose always passes CancellationToken.None, so this only returns early for callers
        // that pass a cancellable token.
        if (token.IsCancellationRequested)
            return;

        // Initialize already performed this cast in the constructor, so it holds for any instance
        // that was constructed.
        var target = (IArgumentTarget)Target;

        InArgument<string> selectorArgument = null;
        switch (SelectorType)
        {
            case SelectorType.Fuzzy:
                selectorArgument = target.FuzzySelectorArgument;
                break;
            case SelectorType.Strict:
                selectorArgument = target.FullSelectorArgument;
                break;
            case SelectorType.Scope:
                if (target is ITargetAnchorable targetAnchorable)
                {
                    selectorArgument = targetAnchorable.ScopeSelectorArgument;
                }
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(SelectorType));
        }

        // The result carries the string view of the argument that UpdateSelectorArgument just
        // wrote; for a scope selector on a non-anchorable target, selectorArgument is still null.
        _resultCompletionSource.SetResult(SelectorEditorResult.Success(
            _argumentStringViewService.ArgumentToStringView(selectorArgument), SelectorType));
    }

    /// <summary>
    /// Applies changes and commits them.
    /// </summary>
    protected virtual Task SaveAsync(CancellationToken token) => ApplyChangesAsync(token);

    /// <summary>
    /// Gets the default fuzzy check text, which is used when no text is provided
    /// </summary>
    protected virtual string GetDefaultFuzzyCheckText() => string.Empty;

    /// <summary>
    /// Gets the resolved fuzzy check text
    /// </summary>
    protected string GetResolvedFuzzyCheckText()
    {
        // Resolves variables in FuzzyCheckText once and reuses the result until the FuzzyCheckText
        // setter or ResetFuzzyCheckTextCache clears it.
        return _resolvedFuzzyCheckText ??= _argumentStringViewService.StringViewToStringViewResolved(FuzzyCheckText, _variablesProvider);
    }

    /// <summary>
    /// Loads the starting selector, records the baselines and registers the event handlers; an
    /// unknown SelectorType throws here, in the constructor.
    /// </summary>
    private void Initialize(IVariablesProvider variablesProvider)
    {
        var target = (IArgumentTarget)Target;

        Selector.VariablesProvider = variablesProvider;
        switch (SelectorType)
        {
            case SelectorType.Fuzzy:
                Selector.SetInitialArgument(target.FuzzySelectorArgument);

                // The fuzzy selector read from the target is sanitized and applied at once, so the
                // sanitized text becomes the starting point.
                if (TrySanitizeSelectorForFuzzy(Selector.Text, out var sanitizedSelector))
                {
                    Selector.Text = sanitizedSelector;
                    Selector.ApplyChanges();
                }
                break;
            case SelectorType.Strict:
                Selector.SetInitialArgument(target.FullSelectorArgument);
                break;
            case SelectorType.Scope:
                if (target is ITargetAnchorable targetAnchorable)
                {
                    Selector.SetInitialArgument(targetAnchorable.ScopeSelectorArgument);
                }
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(SelectorType));
        }

        // Baselines are taken after loading and sanitizing, so they reflect what the editor starts
        // with.
        _initialAccuracy = Accuracy;
        _initialFuzzyCheckTextMethod = FuzzyCheckTextMethod;
        _initialResolvedFuzzyCheckText = GetResolvedFuzzyCheckText();
        _initialSelectorType = SelectorType;

        // Each handler is unregistered in OnDispose.
        _communicationChannel.RegisterHandler<ToggleMultipleMatchModeEvent>(OnUpdateMultipleMatchMode);
        _communicationChannel.RegisterHandler<UpdateSelectorTextEvent>(OnUpdateRawSelector);
        _communicationChannel.RegisterHandler<UpdateFiltersEvent>(OnUpdateFilters);
        _communicationChannel.RegisterHandler<ValidateAdvancedEditorEvent>(OnValidate);
        _communicationChannel.RegisterHandler<CloseAdvancedEditorEvent>(OnClose);
    }

    private async Task OnUpdateMultipleMatchMode(UIAMessage request,
                                                 ToggleMultipleMatchModeEvent payload,
                                                 ICommunicationChannel _)
    {
        // Toggling only moves between fuzzy and strict, so a scope editor rejects it.
        if (SelectorType == SelectorType.Scope)
            throw new InvalidOperationException("Scope selector does not support multiple match mode.");

        var newMode = payload.Value;
        SelectorType = newMode ? SelectorType.Fuzzy : SelectorType.Strict;

        // Enables the search step for the new mode and disables the other one.
        Target.Enable(newMode ? TargetSearchSteps.Fuzzy : TargetSearchSteps.Strict);
        Target.Disable(newMode ? TargetSearchSteps.Strict : TargetSearchSteps.Fuzzy);

        // Switching to strict saves the fuzzy filters first, then resets them to null text, Native
        // and accuracy 1.0.
        if (!newMode)
        {
            CacheFilters();
            FuzzyCheckText = null;
            FuzzyCheckTextMethod = GetTextMethod.Native;
            Accuracy = 1.0;
        }
        else
        {
            // Switching to fuzzy restores the cached filters; if nothing was cached, it uses the
            // default method and 0.50 accuracy.
            FuzzyCheckText = _cachedFuzzyCheckText;
            FuzzyCheckTextMethod = _cachedFuzzyTextMethod ?? default;
            Accuracy = _cachedAccuracy ?? 0.50;
        }

        // Sanitizes first, then refreshes, so the refresh carries the sanitized text.
        await OnUpdateMultiMatchModeAsync();
        SendRefreshCommand();
    }


    private Task OnUpdateRawSelector(UIAMessage _, UpdateSelectorTextEvent payload, ICommunicationChannel __)
    {
        Selector.Text = payload.Value;

        // CanSave follows the validity of the latest text, which controls whether a save on close
        // goes ahead.
        CanSave = !Selector.IsSelectorInvalid;
        SendRefreshCommand();
        return Task.CompletedTask;
    }

    private Task OnUpdateFilters(UIAMessage request, UpdateFiltersEvent payload, ICommunicationChannel __)
    {
        // Moving from a non-Native method to Native remembers the current text before it is
        // replaced.
        if (payload.TextMethod == GetTextMethod.Native && FuzzyCheckTextMethod != GetTextMethod.Native)
        {
            _cachedFuzzyCheckText = FuzzyCheckText;
        }

        var text = payload.Text;

        // Moving from Native back to another method restores the remembered text and ignores
        // payload.Text.
        if (payload.TextMethod != GetTextMethod.Native && FuzzyCheckTextMethod == GetTextMethod.Native)
        {
            text = _cachedFuzzyCheckText;
        }

        // A non-Native method with blank text falls back to GetDefaultFuzzyCheckText, which
        // returns an empty string here.
        if (payload.TextMethod != GetTextMethod.Native && string.IsNullOrWhiteSpace(text))
        {
            text = GetDefaultFuzzyCheckText();
        }

        Accuracy = payload.Accuracy;
        FuzzyCheckTextMethod = payload.TextMethod;
        FuzzyCheckText = text;

        // The FuzzyCheckText setter clears the resolved text only when the value differs; this
        // call clears it every time.
        ResetFuzzyCheckTextCache();

        SendRefreshCommand();
        return Task.CompletedTask;
    }

    private Task OnClose(UIAMessage message, CloseAdvancedEditorEvent payload, ICommunicationChannel __)
    {
        // Handlers pass CancellationToken.None, so close and validate cannot be cancelled from
        // here.
        return CloseAsync(payload.ShouldSave, CancellationToken.None);
    }

    private Task OnValidate(UIAMessage message, ValidateAdvancedEditorEvent __, ICommunicationChannel ___)
    {
        return ValidateAsync(CancellationToken.None);
    }

    /// <summary>
    /// Returns false for blank or unparsable text; otherwise removes the Index attribute from every
    /// tag and re-serializes the selector as indented XML with the version included.
    /// </summary>
    private bool TrySanitizeSelectorForFuzzy(string selector, out string sanitizedSelector)
    {
        sanitizedSelector = null;
        if (string.IsNullOrWhiteSpace(selector) || !_selectorService.TryCreate(selector, out var selectorModel))
            return false;

        selectorModel.Tags.ForEach(t => t.RemoveAttribute(UiNodeAttribute.Index.AttributeName));
        sanitizedSelector = selectorModel.ToXml(SelectorToXmlOptions.IncludeVersion | SelectorToXmlOptions.Indented);

        return true;
    }

    /// <summary>
    /// Captures the fuzzy filters before strict mode overwrites them.
    /// </summary>
    private void CacheFilters()
    {
        _cachedAccuracy = Accuracy;
        _cachedFuzzyCheckText = FuzzyCheckText;
        _cachedFuzzyTextMethod = FuzzyCheckTextMethod;
    }


    private void ResetCompletionSource()
    {
        // TrySetResult leaves an already completed source unchanged, so disposing after a close
        // does not throw.
        _resultCompletionSource?.TrySetResult(SelectorEditorResult.Fail());
        _resultCompletionSource = null;
    }
}

[RequestType("updateFilters.event")]
internal record UpdateFiltersEvent(string Text, double Accuracy)
{
    /// <summary>
    /// Read and written as the enum member name because of StringEnumConverter.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public GetTextMethod TextMethod { get; set; }
}
