/*
 * Holds the editable state of one selector attribute in the advanced editor and tracks whether it
 * differs from a baseline. Initialize sets the current values and then snapshots them as the
 * baseline. Update applies partial requests, and ApplyChanges promotes the current values to the
 * new baseline. The resolved value, the tooltip and the mismatch result are cached lazily and
 * cleared by the setters whose inputs they depend on. The mismatch result compares the resolved
 * value with the live value through a matcher chosen from the attribute name and match type, with
 * one matcher kept per key.
 */
using System;
using System.Collections.Generic;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Shared.Enums;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Requests;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

internal class SelectorAttributeViewModel : BaseViewModel
{
    /// <summary>
    /// Matcher key used when MatchType is null, since the MatchType setter only ever stores "fuzzy"
    /// or "regex".
    /// </summary>
    private const string StrictMatchType = "strict";
    private const double DefaultFuzzyLevel = 0.7;

    // Used to compute mismatch type
    private readonly IArgumentStringViewService _argumentStringViewService;
    private readonly IVariablesProvider _variablesProvider;
    private readonly Dictionary<string, IMatcher> _matchers = new();

    // Used to compute HasChanges
    private string _initialMatchType;
    private string _initialResolvedValue;
    private bool _initialIsSelected;
    private double? _initialFuzzyLevel;

    // Used to notify HasChanges
    private string _matchType;
    private bool _isSelected;
    private string _value;
    private double? _fuzzyLevel;
    private string _liveValue;

    // Cached fields
    private string _resolvedValue;
    private string _tooltip;
    private MismatchType? _mismatchType;
    private bool _caseSensitive = true;

    public SelectorAttributeViewModel(IArgumentStringViewService argumentStringViewService, IVariablesProvider variablesProvider)
    {
        _argumentStringViewService = argumentStringViewService;
        _variablesProvider = variablesProvider;
    }

    public void Initialize(string name, string matchType, string value, bool isSelected, double? fuzzyLevel = null, string liveValue = null, bool isUserDefined = false)
    {
        Name = name;
        MatchType = matchType;
        IsSelected = isSelected;
        Value = value;
        // A fuzzy attribute with no level given falls back to 0.7, while other match types get
        // null. MatchType is read back after its setter ran, so an unsupported type has already
        // become null here.
        FuzzyLevel = fuzzyLevel ?? (MatchType == "fuzzy" ? DefaultFuzzyLevel : (double?)null);
        LiveValue = liveValue;
        IsUserDefined = isUserDefined;

        // Baselines are taken only after every setter has run, so HasChanges starts out false.
        // Reading ResolvedValue here also resolves and caches the value.
        _initialIsSelected = IsSelected;
        _initialResolvedValue = ResolvedValue;
        _initialMatchType = MatchType;
        _initialFuzzyLevel = FuzzyLevel;
    }

    public string Name { get; private set; }
    public bool IsUserDefined { get; private set; }
    public string Value
    {
        get => _value;
        private set
        {
            if (!SetIfChanged(value, ref _value))
                return;

            // The resolved value, tooltip and mismatch result all derive from Value, so each is
            // recomputed on its next read.
            _mismatchType = null;
            _resolvedValue = null;
            _tooltip = null;

            OnPropertyChanged(nameof(HasChanges));
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (!SetIfChanged(value, ref _isSelected))
                return;

            _tooltip = null;

            OnPropertyChanged(nameof(HasChanges));
        }
    }

    public string MatchType
    {
        get => _matchType;
        private set
        {
            // Any match type other than fuzzy or regex, including "strict" and null, is stored as
            // null and clears the fuzzy level. This branch raises no notification for MatchType
            // itself.
            if (value is not "fuzzy" and not "regex")
            {
                _matchType = null;
                _mismatchType = null;
                FuzzyLevel = null;
                return;
            }

            if (!SetIfChanged(value, ref _matchType))
                return;

            _mismatchType = null;
            _tooltip = null;

            if (value == "fuzzy")
            {
                // Switching to fuzzy gives both the baseline and the current level 0.7 when they
                // are null, so the level comparison in HasChanges sees no difference from the
                // switch alone.
                _initialFuzzyLevel ??= DefaultFuzzyLevel;
                FuzzyLevel ??= DefaultFuzzyLevel;
            }
            else FuzzyLevel = null;

            OnPropertyChanged(nameof(HasChanges));
        }
    }

    /// <summary>
    /// Index and css-selector attributes keep their match type; names are compared
    /// case-insensitively.
    /// </summary>
    public bool CanChangeMatchType => !Is(UiNodeAttribute.Index.AttributeName) && !Is(UiNodeAttribute.CssSelector.AttributeName);

    public bool CaseSensitive
    {
        get => _caseSensitive;
        private set
        {
            if (!SetIfChanged(value, ref _caseSensitive))
                return;

            _mismatchType = null;
        }
    }

    public double? FuzzyLevel
    {
        get => _fuzzyLevel;
        private set
        {
            if (!SetIfChanged(value, ref _fuzzyLevel))
                return;

            _mismatchType = null;
            _tooltip = null;

            OnPropertyChanged(nameof(HasChanges));
        }
    }

    public string LiveValue
    {
        get => _liveValue;
        private set
        {
            if (!SetIfChanged(value, ref _liveValue))
                return;

            _mismatchType = null;
        }
    }

    /// <summary>
    /// Values are compared after variable resolution, so two texts that resolve to the same string
    /// count as unchanged.
    /// </summary>
    public bool HasChanges => IsSelected != _initialIsSelected
        || ResolvedValue != _initialResolvedValue
        || MatchType != _initialMatchType
        || HasFuzzyLevelChanged(_initialFuzzyLevel, FuzzyLevel);

    public MismatchType MismatchType
    {
        get
        {
            if (_mismatchType != null)
                return _mismatchType.Value;

            var mismatchType = GetMismatchType();
            _mismatchType = mismatchType;
            return mismatchType;
        }
    }

    public string ResolvedValue => _resolvedValue ??= GetResolvedValue();
    public string Tooltip => _tooltip ??= GetFormattedTooltip();

    /// <summary>
    /// Only members present in the request are applied, in the order: selection, value, fuzzy
    /// level, match type, live value. Because the match type comes after the level, a request that
    /// switches away from fuzzy ends with a null level even if it also sent one.
    /// </summary>
    public void Update(UpdateSelectorAttributeRequest request)
    {
        if (request == null)
            return;

        if (request.IsSelected != null)
            IsSelected = request.IsSelected;

        if (request.Value != null)
            Value = request.Value.Value;

        // A level within 0.01 of the current one is ignored; for example, 0.7 to 0.705 leaves
        // FuzzyLevel untouched.
        if (request.FuzzyLevel != null && HasFuzzyLevelChanged(FuzzyLevel, request.FuzzyLevel.Value))
            FuzzyLevel = request.FuzzyLevel;

        if (request.MatchType != null)
            MatchType = request.MatchType.Value;

        if (request.LiveValue != null)
            LiveValue = request.LiveValue.Value;

        // Both caches are cleared even when no setter fired, so the next read recomputes
        // resolution and matching.
        _mismatchType = null;
        _resolvedValue = null;
    }

    public void ApplyChanges()
    {
        _initialIsSelected = IsSelected;
        _initialMatchType = MatchType;
        _initialResolvedValue = Value;
        _initialFuzzyLevel = FuzzyLevel;
        OnPropertyChanged(nameof(HasChanges));
    }

    private MismatchType GetMismatchType()
    {
        // User-defined and css-selector attributes are never matched against the live value.
        if (IsUserDefined || Is(UiNodeAttribute.CssSelector.AttributeName))
            return MismatchType.Unavailable;

        var matcher = GetMatcher();
        // With no fuzzy level set, the matcher receives 0.
        return matcher.Matches(ResolvedValue, LiveValue, CaseSensitive, FuzzyLevel.GetValueOrDefault()) ? MismatchType.None : MismatchType.NotMatched;
    }

    /// <summary>
    /// Matchers are created lazily and reused for later checks on this attribute, one per key.
    /// </summary>
    private IMatcher GetMatcher()
    {
        var key = GetMatcherKey();
        if (_matchers.TryGetValue(key, out var matcher))
            return matcher;

        matcher = GetMatcher(key);
        _matchers[key] = matcher;
        return matcher;
    }

    private string GetResolvedValue() => _argumentStringViewService.StringViewToStringViewResolved(Value, _variablesProvider);

    private string GetMatcherKey()
    {
        // The index attribute always uses its own matcher, whatever its match type.
        if (Is(UiNodeAttribute.Index.AttributeName))
            return UiNodeAttribute.Index.AttributeName;

        return MatchType ?? StrictMatchType;
    }

    private bool Is(string name) => name.Equals(Name, StringComparison.OrdinalIgnoreCase);

    private static IMatcher GetMatcher(string key)
    {
        if (key == UiNodeAttribute.Index.AttributeName)
            return new IdxMatcher();

        return key switch
        {
            "fuzzy" => new FuzzyMatcher(),
            "regex" => new RegexMatcher(),
            StrictMatchType => new StrictMatcher(),
            _ => throw new ArgumentOutOfRangeException($"Matching type '{key}' is not supported.")
        };
    }

    /// <summary>
    /// Treats null as 1.0 and differences under 0.01 as equal: null versus 0.995 gives a difference
    /// of 0.005, which is unchanged, while null versus 0.7 gives 0.3, which is changed.
    /// </summary>
    private static bool HasFuzzyLevelChanged(double? currentFuzzyLevel, double? newFuzzyLevel) =>
        Math.Abs((currentFuzzyLevel ?? 1.0) - (newFuzzyLevel ?? 1.0)) >= 0.01;

    private string GetFormattedTooltip()
    {
        string tooltip;
        if (IsUserDefined)
        {
            tooltip = Properties.UiPath_UIAutomationNext.AdvancedEditorUserDefinedAttribute;
        }
        else if (AttributeDefinition.TryGetDescription(Name, out var description))
        {
            tooltip = description;
        }
        else
        {
            tooltip = Properties.UiPath_UIAutomationNext.AdvancedEditorNoAvailableDescription;
        }
        // The result is an optional "edited" marker in parentheses, then the name, a blank line
        // and the description. The marker reflects HasChanges at the moment the cached text was
        // built.
        return $"{(HasChanges ? $"({Properties.UiPath_UIAutomationNext.AdvancedEditorAttributeEdited}) " : string.Empty)}{Name}\n\n{tooltip}";
    }
}
