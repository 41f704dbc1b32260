/*
 * Backs an advanced selector editor on top of the raw selector editor. Opening the editor hides
 * the normal selection highlights and runs an analysis. The analysis result is turned into per-tag
 * view models, score-sorted match and candidate lists, fuzzy live values and one highlighted
 * region. Messages on the communication channel then drive the editor: a chosen match index, tag
 * edits, the current tag and the raw-editor toggle trigger refreshes, tag updates and live index
 * recomputation. The stored analysis result holds the search cache that refresh and live-status
 * updates depend on, so an analysis must succeed before they can work. Saving and validating apply
 * tag edits, rebuild the selector text and write the argument; validating also re-runs the
 * analysis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Shared.Enums;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Requests;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models
{
    /// <summary>
    /// Keeps Tags in the same order as the analysis hierarchy nodes. Parent/child relations between
    /// tags are derived purely from that order, both when finding a search container and when
    /// cascading live-status updates.
    /// </summary>
    internal class AdvancedSelectorEditorViewModel : RawSelectorEditorViewModel
    {
        /// <summary>
        /// Upper limit applied by FormatLiveFriendlyNameAttributeValue to attribute values in live
        /// friendly names; role, HTML tag and ARIA role values are exempt.
        /// </summary>
        private const int LiveFriendlyNameMaxAttributeLength = 35;

        /// <summary>
        /// Display type per node tag, matched case-insensitively. Tags not listed here, such as
        /// "uia" and "ax", fall back to the upper-cased Control resource in
        /// GetAnalysisNodeIdentifiers.
        /// </summary>
        private static readonly IDictionary<string, string> s_typeByTag = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
        {
            { "wnd", UIAutomationNext.Properties.UiPath_UIAutomationNext.Window },
            { "html", "html" },
            { "webctrl", UIAutomationNext.Properties.UiPath_UIAutomationNext.Web },
            { "ctrl", UIAutomationNext.Properties.UiPath_UIAutomationNext.Control },
            { "sap", "sap" },
            { "java", "java" },
            { "rdp", "rdp" },
            { "wpf", "wpf" },
            { "qt", "qt" },
            { "nav", "nav" },
            { "silverlight", "silverlight" },
        };

        /// <summary>
        /// Attributes that identify each tag kind. GetQueryFriendlyName uses the first non-blank
        /// value among them. OnUpdateSelectorTag selects them automatically when a tag is newly put
        /// into the selector.
        /// </summary>
        private static readonly IDictionary<string, string[]> s_mainAttributeByTag = new Dictionary<string, string[]>(StringComparer.InvariantCultureIgnoreCase)
        {
            { "webctrl", new[] { UiNodeAttribute.HtmlTag.AttributeName } },
            { "ctrl", new[] { UiNodeAttribute.Role.AttributeName } },
            { "sap", new[] { UiNodeAttribute.Id.AttributeName } },
            { "java", new[] { UiNodeAttribute.Role.AttributeName } },
            { "uia", new[] { UiNodeAttribute.Role.AttributeName } },
            { "ax", new[] { UiNodeAttribute.Role.AttributeName } },
            { "wnd", new[] { UiNodeAttribute.Application.AttributeName } },
            { "html", new[] { UiNodeAttribute.Application.AttributeName } },
            { "rdp", new[] { UiNodeAttribute.Application.AttributeName } },
            { "wpf", new[] { UiNodeAttribute.Type.AttributeName } },
            { "qt", new[] { UiNodeAttribute.Role.AttributeName } },
            { "nav", new[] { UiNodeAttribute.Up.AttributeName } },
            { "silverlight", new[] { UiNodeAttribute.Role.AttributeName } }
        };

        /// <summary>
        /// Attributes shown in a tag's live friendly name, per tag kind. The array order is the
        /// order the name=value pairs appear in the output.
        /// </summary>
        private static readonly IDictionary<string, string[]> s_liveFriendlyNameAttributesByTag = new Dictionary<string, string[]>(StringComparer.InvariantCultureIgnoreCase)
        {
            {
                "webctrl", new[]
                {
                    UiNodeAttribute.HtmlTag.AttributeName,
                    UiNodeAttribute.AriaRole.AttributeName,
                    UiNodeAttribute.WebClass.AttributeName,
                    UiNodeAttribute.HtmlVisibleInnerText.AttributeName
                }
            },
            {
                "ctrl",
                new[]
                {
                    UiNodeAttribute.Role.AttributeName,
                    UiNodeAttribute.ActiveAccessibilityName.AttributeName,
                    UiNodeAttribute.AutomationId.AttributeName,
                    UiNodeAttribute.ClassName.AttributeName
                }
            },
            {
                "java",
                new[]
                {
                    UiNodeAttribute.Role.AttributeName,
                    UiNodeAttribute.Name.AttributeName,
                    UiNodeAttribute.ClassName.AttributeName,
                    UiNodeAttribute.VirtualName.AttributeName
                }
            },
            {
                "uia",
                new[]
                {
                    UiNodeAttribute.Role.AttributeName,
                    UiNodeAttribute.Name.AttributeName,
                    UiNodeAttribute.AutomationId.AttributeName,
                    UiNodeAttribute.ClassName.AttributeName
                }
            },
            {
                "ax",
                new[]
                {
                    UiNodeAttribute.Role.AttributeName,
                    UiNodeAttribute.Name.AttributeName,
                    UiNodeAttribute.Identifier.AttributeName
                }
            },
            {
                "wnd",
                new[]
                {
                    UiNodeAttribute.Application.AttributeName,
                    UiNodeAttribute.Title.AttributeName,
                    UiNodeAttribute.ClassName.AttributeName
                }
            },
            {
                "html",
                new[]
                {
                    UiNodeAttribute.Application.AttributeName,
                    UiNodeAttribute.Title.AttributeName,
                    UiNodeAttribute.Url.AttributeName
                }
            },
            {
                "sap",
                new[]
                {
                    UiNodeAttribute.Id.AttributeName,
                    UiNodeAttribute.Tooltip.AttributeName,
                    UiNodeAttribute.Type.AttributeName
                }
            },
            {
                "nav",
                new[]
                {
                    UiNodeAttribute.Up.AttributeName,
                    UiNodeAttribute.Next.AttributeName,
                    UiNodeAttribute.Prev.AttributeName
                }
            },
            {
                "qt",
                new[]
                {
                    UiNodeAttribute.Role.AttributeName,
                    UiNodeAttribute.Name.AttributeName,
                    UiNodeAttribute.Tooltip.AttributeName
                }
            },
            {
                "wpf",
                new[]
                {
                    UiNodeAttribute.Type.AttributeName,
                    UiNodeAttribute.Name.AttributeName,
                    UiNodeAttribute.AutomationId.AttributeName
                }
            },
            {
                "rdp",
                new[]
                {
                    UiNodeAttribute.Application.AttributeName,
                    UiNodeAttribute.Title.AttributeName,
                    UiNodeAttribute.ClassName.AttributeName
                }
            },
            {
                "silverlight",
                new[]
                {
                    UiNodeAttribute.Role.AttributeName,
                    UiNodeAttribute.Name.AttributeName,
                    UiNodeAttribute.Text.AttributeName
                }
            }
        };

        /// <summary>
        /// Used by GetLiveFriendlyName for any tag kind missing from
        /// s_liveFriendlyNameAttributesByTag.
        /// </summary>
        private static readonly string[] s_liveFriendlyNameDefaultAttributes = { UiNodeAttribute.Role.AttributeName, UiNodeAttribute.Name.AttributeName };

        /// <summary>
        /// One entry per analysis hierarchy node, including nodes that are not part of the
        /// selector. Replaced wholesale after each successful analysis.
        /// </summary>
        public SelectorTagViewModel[] Tags { get; private set; } = Array.Empty<SelectorTagViewModel>();

        /// <summary>
        /// Closest matches, sorted by score descending. Filled only when the analysis found no real
        /// matches; otherwise empty.
        /// </summary>
        public MatchViewModel[] Candidates { get; private set; } = Array.Empty<MatchViewModel>();

        /// <summary>
        /// Analysis matches sorted by score descending. This is the same ordering
        /// GetRefreshReferenceElement uses, so SelectedMatchIndex points at the same entry in both.
        /// </summary>
        public MatchViewModel[] Matches { get; private set; } = Array.Empty<MatchViewModel>();

        public string ErrorTitle { get; private set; } = "";

        public string ErrorDescription { get; private set; } = "";

        private readonly ITargetDescriptorElement _descriptorElement;
        private readonly IBaseLogger _logger;
        private readonly IAdvancedAnalysisProvider _advancedAnalysisProvider;
        private readonly ISelectionInteraction _selectionInteraction;
        private readonly IArgumentStringViewService _argumentStringViewService;
        private readonly IVariablesProvider _variablesProvider;
        private readonly ICommunicationChannel _communicationChannel;
        private readonly ISelectorService _selectorService;
        private readonly IDriverAsyncService _driverAsyncService;
        /// <summary>
        /// Set only by a non-failed analysis and left unchanged on failure. Refresh and
        /// UpdateLiveStatusAsync read its SearchCache.
        /// </summary>
        private AdvancedAnalysisResult _advancedAnalysisResult;
        /// <summary>
        /// The custom highlight currently on screen. It is kept so HideAdvancedAnalysisHighlights
        /// can remove exactly that element.
        /// </summary>
        private IMatchDescriptorElement _highlightedElement;
        private string _liveFuzzyCheckText;
        private double _liveAccuracy;
        private bool _isLiveFuzzyCheckTextAvailable;
        /// <summary>
        /// Null means the mismatch type is computed on read. Every setter that affects accuracy
        /// resets this to null and raises AccuracyMismatchType.
        /// </summary>
        private MismatchType? _accuracyMismatchType;
        /// <summary>
        /// Same pattern as _accuracyMismatchType, for the fuzzy text check. It is reset by the
        /// text, method and live-text setters and by ResetFuzzyCheckTextCache.
        /// </summary>
        private MismatchType? _fuzzyCheckTextMismatchType;

        /// <summary>
        /// Stores the services, then registers the four channel handlers through Initialize;
        /// OnDispose unregisters the same four.
        /// </summary>
        public AdvancedSelectorEditorViewModel(SelectorType selectorType, IArgumentStringViewService argumentStringViewService, IVariablesProvider variablesProvider, ITargetDescriptorElement descriptorElement, ICommunicationChannel communicationChannel, IAdvancedAnalysisProvider advancedAnalysisProvider, ISelectionInteraction selectionInteraction, ISelectorService selectorService, IDriverAsyncService driverAsyncService, IBaseLogger logger)
            : base(selectorType, descriptorElement, communicationChannel, variablesProvider, argumentStringViewService, selectorService)
        {
            _logger = logger;
            _variablesProvider = variablesProvider;
            _argumentStringViewService = argumentStringViewService;
            _communicationChannel = communicationChannel;
            _advancedAnalysisProvider = advancedAnalysisProvider;
            _selectionInteraction = selectionInteraction;
            _descriptorElement = descriptorElement;
            _selectorService = selectorService;
            _driverAsyncService = driverAsyncService;

            Initialize();
        }

        public override SelectorEditorType EditorType => SelectorEditorType.Advanced;

        public bool IsRawEditing { get; private set; }

        public bool IsLoading { get; private set; }

        public int SelectedMatchIndex { get; private set; }

        public string SelectedTagId { get; private set; }

        public AdvancedEditorErrorType ErrorType { get; private set; }

        public string MatchesPreviewError { get; private set; }

        public bool IsMatchesPreviewEnabled => string.IsNullOrWhiteSpace(MatchesPreviewError);

        /// <summary>
        /// Differences under 0.01 are ignored. For example, 0.805 to 0.81 is a difference of 0.005,
        /// so it causes no update and no notifications. A real change clears the cached accuracy
        /// mismatch and notifies both the mismatch type and HasChanges.
        /// </summary>
        public override double Accuracy
        {
            get => base.Accuracy;
            set
            {
                if (Math.Abs(Accuracy - value) < 0.01) return;

                base.Accuracy = value;
                _accuracyMismatchType = null;
                OnPropertyChanged(nameof(AccuracyMismatchType));
                OnPropertyChanged(nameof(HasChanges));
            }
        }

        /// <summary>
        /// Written only from a fuzzy analysis result. SetIfChanged stops the mismatch reset when
        /// the value is unchanged.
        /// </summary>
        public double LiveAccuracy
        {
            get => _liveAccuracy;
            private set
            {
                if (!SetIfChanged(value, ref _liveAccuracy, nameof(LiveAccuracy))) return;

                _accuracyMismatchType = null;
                OnPropertyChanged(nameof(AccuracyMismatchType));
            }
        }

        /// <summary>
        /// Changing the method invalidates the fuzzy text mismatch, because a default method turns
        /// the text check off in GetFuzzyCheckTextMismatchType.
        /// </summary>
        public override GetTextMethod FuzzyCheckTextMethod
        {
            get => base.FuzzyCheckTextMethod;
            set
            {
                if (base.FuzzyCheckTextMethod == value) return;

                base.FuzzyCheckTextMethod = value;
                _fuzzyCheckTextMismatchType = null;
                OnPropertyChanged(nameof(FuzzyCheckTextMismatchType));
            }
        }

        public override string FuzzyCheckText
        {
            get => base.FuzzyCheckText;
            set
            {
                if (base.FuzzyCheckText == value) return;

                base.FuzzyCheckText = value;
                _fuzzyCheckTextMismatchType = null;
                OnPropertyChanged(nameof(FuzzyCheckTextMismatchType));
            }
        }

        /// <summary>
        /// Text read from the live element. It is compared against the configured text, and
        /// GetDefaultFuzzyCheckText also returns it.
        /// </summary>
        public string LiveFuzzyCheckText
        {
            get => _liveFuzzyCheckText;
            set
            {
                if (!SetIfChanged(value, ref _liveFuzzyCheckText, nameof(LiveFuzzyCheckText))) return;

                _fuzzyCheckTextMismatchType = null;
                OnPropertyChanged(nameof(FuzzyCheckTextMismatchType));
            }
        }

        public bool IsLiveFuzzyCheckTextAvailable
        {
            get => _isLiveFuzzyCheckTextAvailable;
            private set
            {
                if (!SetIfChanged(value, ref _isLiveFuzzyCheckTextAvailable, nameof(IsLiveFuzzyCheckTextAvailable))) return;

                _fuzzyCheckTextMismatchType = null;
                OnPropertyChanged(nameof(FuzzyCheckTextMismatchType));
            }
        }

        /// <summary>
        /// Filter edits count toward HasChanges alongside selector edits.
        /// </summary>
        public bool HasFilterChanges => HasFuzzyCheckTextChanges || HasFuzzyCheckTextMethodChanges || HasAccuracyChanges;

        /// <summary>
        /// In raw editing the base class decides from the text. Otherwise only per-tag edits count.
        /// </summary>
        public override bool HasSelectorChanges => IsRawEditing ? base.HasSelectorChanges : Tags.Any(t => t.HasChanges);

        public override bool HasChanges => base.HasChanges || HasFilterChanges;

        public IEnumerable<LocalizedEnum> FuzzyCheckTextMethods => Selector.FuzzyCheckTextMethods;

        public MismatchType AccuracyMismatchType => _accuracyMismatchType ?? GetAccuracyMismatchType();

        public MismatchType FuzzyCheckTextMismatchType => _fuzzyCheckTextMismatchType ?? GetFuzzyCheckTextMismatchType();

        /// <summary>
        /// Checks in priority order. Any error yields None; unapplied edits yield
        /// ChangesNotValidated before match results are considered; after that, an empty Matches
        /// list means NoMatchesFound.
        /// </summary>
        public AdvancedEditorValidationStatus GetValidationStatus()
        {
            if (ErrorType != AdvancedEditorErrorType.None) return AdvancedEditorValidationStatus.None;
            if (HasChanges) return AdvancedEditorValidationStatus.ChangesNotValidated;
            return Matches.IsNullOrEmpty() ? AdvancedEditorValidationStatus.NoMatchesFound : AdvancedEditorValidationStatus.MatchesFound;
        }

        /// <summary>
        /// Does not look at ErrorType. While an error is set, it still reports based on pending
        /// changes and the Matches list.
        /// </summary>
        public string GetValidationStatusMessage()
        {
            if (HasChanges) return UIAutomationNext.Properties.UiPath_UIAutomationNext.ChangesNotValidatedValidationStatus;
            return Matches.IsNullOrEmpty() ? UIAutomationNext.Properties.UiPath_UIAutomationNext.NoMatchesFoundValidationStatus : UIAutomationNext.Properties.UiPath_UIAutomationNext.MatchesFoundValidationStatus;
        }

        /// <summary>
        /// The regular selection highlights are hidden first so that only the analysis highlight
        /// drawn by AnalyzeAsync remains visible.
        /// </summary>
        protected override async Task OnOpenAsync()
        {
            _selectionInteraction.HideElements();
            await AnalyzeAsync(CancellationToken.None);
        }

        /// <summary>
        /// Raw editing defers to the base class. Fuzzy selectors drop the index attribute from
        /// every tag in the selector. Strict selectors recompute live indexes from the top down,
        /// skipping window tags. They stop at the first tag that no longer matches, since each
        /// later tag is searched inside the earlier one.
        /// </summary>
        protected override async Task OnUpdateMultiMatchModeAsync()
        {
            if (IsRawEditing)
            {
                await base.OnUpdateMultiMatchModeAsync();
                return;
            }

            if (SelectorType == SelectorType.Fuzzy)
            {
                Tags.Where(t => t.IsInSelector).ForEach(t => t.RemoveAttribute(UiNodeAttribute.Index.AttributeName));
            }

            if (SelectorType == SelectorType.Strict)
            {
                foreach (var tag in Tags.Where(t => !t.IsWindowSelector && t.IsInSelector))
                {
                    await UpdateLiveStatusAsync(tag, true, CancellationToken.None);
                    if (!tag.IsMatch) break;
                }
            }
        }

        /// <summary>
        /// Mirrors Initialize so the channel no longer calls into a disposed view model.
        /// </summary>
        protected override void OnDispose()
        {
            _communicationChannel.UnRegisterHandler<UpdateSelectedMatchIndexEvent>();
            _communicationChannel.UnRegisterHandler<UpdateSelectorTagEvent>();
            _communicationChannel.UnRegisterHandler<UpdateCurrentSelectedTagEvent>();
            _communicationChannel.UnRegisterHandler<ToggleRawEditorEvent>();
            base.OnDispose();
        }

        /// <summary>
        /// Also drops the cached fuzzy text mismatch so it is recomputed against the reset text.
        /// </summary>
        protected override void ResetFuzzyCheckTextCache()
        {
            base.ResetFuzzyCheckTextCache();
            _fuzzyCheckTextMismatchType = null;
        }

        /// <summary>
        /// Validation applies edits and re-runs the analysis. It passes CancellationToken.None, so
        /// the incoming token has no effect.
        /// </summary>
        protected override async Task ValidateAsync(CancellationToken token)
        {
            await ApplyChangesAsync(performAnalysis: true, CancellationToken.None);
        }

        /// <summary>
        /// The analysis highlight is removed and the regular selection highlights come back before
        /// the base close runs.
        /// </summary>
        protected override Task CloseAsync(bool shouldSave, CancellationToken token)
        {
            RestoreSelectionHighlights();
            return base.CloseAsync(shouldSave, token);
        }

        /// <summary>
        /// Saving applies the edits without starting a new analysis.
        /// </summary>
        protected override Task SaveAsync(CancellationToken token)
        {
            return ApplyChangesAsync(performAnalysis: false, token);
        }

        protected override string GetDefaultFuzzyCheckText()
        {
            return LiveFuzzyCheckText;
        }

        /// <summary>
        /// Each handler is keyed by its event type. OnDispose must unregister the same types.
        /// </summary>
        private void Initialize()
        {
            _communicationChannel.RegisterHandler<UpdateSelectedMatchIndexEvent>(OnUpdateSelectedMatchIndex);
            _communicationChannel.RegisterHandler<UpdateSelectorTagEvent>(OnUpdateSelectorTag);
            _communicationChannel.RegisterHandler<UpdateCurrentSelectedTagEvent>(OnUpdateCurrentSelectedTag);
            _communicationChannel.RegisterHandler<ToggleRawEditorEvent>(OnToggleRawEditor);
        }

        /// <summary>
        /// Re-runs the analysis around the match chosen by SelectedMatchIndex, reusing the existing
        /// search cache. GetRefreshReferenceElement is called before the try block, so exceptions
        /// it throws propagate to the caller instead of being logged. SendRefreshCommand runs once
        /// when loading starts and again in finally, so the UI sees both the loading state and the
        /// end of it.
        /// </summary>
        private async Task RefreshAsync(CancellationToken token)
        {
            var referenceElement = GetRefreshReferenceElement(SelectedMatchIndex);
            try
            {
                IsLoading = true;
                SetError(AdvancedEditorErrorType.None);
                SendRefreshCommand();
                // If the chosen element has disappeared, the refresh stops with
                // ElementNoLongerExists instead of asking the provider.
                if (!await _driverAsyncService.IsValidAsync(referenceElement.Node))
                {
                    _logger.Debug?.Write("Advanced editor refresh analysis command cancelled because the candidate no longer exists");
                    SetError(AdvancedEditorErrorType.ElementNoLongerExists);
                    return;
                }

                var result = await _advancedAnalysisProvider.RefreshAdvancedAnalysisAsync(_advancedAnalysisResult.SearchCache, referenceElement, token);
                token.ThrowIfCancellationRequested();

                await ProcessAnalysisResultAsync(result);
            }
            catch (OperationCanceledException)
            {
                _logger.Debug?.Write("Advanced editor refresh analysis command cancelled");
            }
            catch (Exception e)
            {
                _logger.Error?.Write($"{e.Message} {Environment.NewLine} {e.StackTrace}");
            }
            finally
            {
                IsLoading = false;
                SendRefreshCommand();
            }
        }

        /// <summary>
        /// Runs a full analysis of Target. The search step depends on the selector type:
        /// FuzzySelector for fuzzy selectors, Selector otherwise. Cancellation is logged at debug
        /// level and any other exception at error level, and IsLoading is cleared in every case.
        /// </summary>
        private async Task AnalyzeAsync(CancellationToken token)
        {
            try
            {
                IsLoading = true;
                SendRefreshCommand();
                // Removes the previous analysis highlight before the new result arrives, so an old
                // region is not shown over a changed selector.
                HideAdvancedAnalysisHighlights();
                var step = SelectorType == SelectorType.Fuzzy ? TargetSearchSteps.FuzzySelector : TargetSearchSteps.Selector;
                var applicationCache = await _advancedAnalysisProvider.GetApplicationCacheAsync(_descriptorElement, token);
                token.ThrowIfCancellationRequested();
                // Picks the first non-default text method in the available list, or the default
                // value when every entry is default.
                var fuzzyCheckTextMethod = Selector.FuzzyCheckTextMethods.Select(f => f.Value).Cast<GetTextMethod>().FirstOrDefault(f => f != default(GetTextMethod));
                var result = await _advancedAnalysisProvider.GetAdvancedAnalysisAsync(applicationCache, Target, step, fuzzyCheckTextMethod, token);
                token.ThrowIfCancellationRequested();

                // These resets happen only after the provider returned a result; a cancelled or
                // failed call keeps the previous index and preview error.
                SelectedMatchIndex = 0;
                MatchesPreviewError = null;
                await ProcessAnalysisResultAsync(result);
            }
            catch (OperationCanceledException)
            {
                _logger.Debug?.Write($"Advanced editor analyze command cancelled");
            }
            catch (Exception e)
            {
                _logger.Error?.Write($"{e.Message} {Environment.NewLine} {e.StackTrace}");
            }
            finally
            {
                IsLoading = false;
                SendRefreshCommand();
            }
        }

        /// <summary>
        /// A failed result sets AnalysisFailed with the provider's message and returns early. It
        /// keeps the previous tags, matches and stored result. Otherwise the result replaces all of
        /// them, selects the last tag and redraws the highlight.
        /// </summary>
        private async Task ProcessAnalysisResultAsync(AdvancedAnalysisResult result)
        {
            SetError(AdvancedEditorErrorType.None);
            if (result.Status == AdvancedAnalysisStatusCode.Failure)
            {
                SetError(AdvancedEditorErrorType.AnalysisFailed, result.ErrorMessage);
                return;
            }

            _advancedAnalysisResult = result;
            Tags = GetSelectorTagViewModels(result);
            Matches = result.SearchCache.Matches.OrderByDescending(m => m.Score).Select(m => new MatchViewModel(m.Score)).ToArray();
            // Candidates are filled only when Matches is empty. For example, 0 matches and closest
            // scores 0.4 and 0.7 give Candidates ordered 0.7, 0.4.
            Candidates = Matches.Any() ? Array.Empty<MatchViewModel>() : result.SearchCache.ClosestMatches.OrderByDescending(c => c.Score).Select(c => new MatchViewModel(c.Score)).ToArray();
            SelectedTagId = Tags.LastOrDefault()?.Identifier;

            // Live accuracy and live text are only read for fuzzy selectors; strict selectors keep
            // their previous values.
            if (SelectorType == SelectorType.Fuzzy)
            {
                LiveAccuracy = result.Filters.LiveAccuracy;
                LiveFuzzyCheckText = result.Filters.LiveText;
                IsLiveFuzzyCheckTextAvailable = result.Filters.IsLiveTextAvailable;
            }

            await ShowAdvancedAnalysisHighlightsAsync(result);
        }

        /// <summary>
        /// Pairs hierarchy nodes with the tags parsed from SelectorText. Each node that is in the
        /// selector and not top-level takes the next parsed tag in order; every other node gets
        /// none. For example, nodes [top-level, A in selector, B not in selector, C in selector]
        /// give A parsed tag 0 and C parsed tag 1. If the text cannot be parsed, the result is
        /// empty.
        /// </summary>
        private SelectorTagViewModel[] GetSelectorTagViewModels(AdvancedAnalysisResult result)
        {
            if (!_selectorService.TryCreate(SelectorText, out var selector))
            {
                return Array.Empty<SelectorTagViewModel>();
            }

            var tagIndex = 0;
            var tags = new List<SelectorTagViewModel>();
            foreach (var node in result.Hierarchy.Nodes)
            {
                if (node.IsInSelector && !node.IsTopLevel)
                {
                    var selectorTag = selector.Tags[tagIndex];
                    tags.Add(GetSelectorTagViewModel(node, selectorTag));
                    tagIndex++;
                }
                else
                {
                    tags.Add(GetSelectorTagViewModel(node, null));
                }
            }

            return tags.ToArray();
        }

        /// <summary>
        /// Returns the entry at index within the score-descending Matches, or within ClosestMatches
        /// when there are no matches, mirroring how Matches and Candidates are built. An index past
        /// the end makes the list indexer throw. With neither list populated, it throws.
        /// </summary>
        private IUiNodeElementMatch GetRefreshReferenceElement(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
            if (_advancedAnalysisResult.SearchCache == null) throw new InvalidOperationException("Refresh can only be performed after refresh");

            if (_advancedAnalysisResult.SearchCache.Matches.Any()) return _advancedAnalysisResult.SearchCache.Matches.OrderByDescending(m => m.Score).ToList()[index];
            if (_advancedAnalysisResult.SearchCache.ClosestMatches.Any()) return _advancedAnalysisResult.SearchCache.ClosestMatches.OrderByDescending(c => c.Score).ToList()[index];
            throw new IndexOutOfRangeException(nameof(index));
        }

        /// <summary>
        /// The index is stored before refreshing because RefreshAsync reads SelectedMatchIndex to
        /// choose the reference element.
        /// </summary>
        private async Task OnUpdateSelectedMatchIndex(UIAMessage request, UpdateSelectedMatchIndexEvent payload, ICommunicationChannel _)
        {
            SelectedMatchIndex = payload.Index;
            await RefreshAsync(CancellationToken.None);
        }

        /// <summary>
        /// Applies a tag edit from the UI and then re-evaluates live matching. Both the
        /// selector-membership flag and whether the index attribute was ever edited are captured
        /// before Update, because Update overwrites the state they compare against.
        /// </summary>
        private async Task OnUpdateSelectorTag(UIAMessage request, UpdateSelectorTagEvent payload, ICommunicationChannel _)
        {
            if (!TryGetTagFromIdentifier(payload.Tag.Identifier, out var currentTag)) return;

            var tagDto = payload.Tag;
            var updateTagRequest = new UpdateSelectorTagRequest
            {
                IsInSelector = tagDto.IsInSelector,
                Attributes = tagDto.Attributes.Select(
                    a => new UpdateSelectorAttributeRequest
                    {
                        Name = a.Name,
                        IsSelected = a.IsSelected,
                        Value = a.Value,
                        MatchType = a.MatchType,
                        FuzzyLevel = a.FuzzyLevel
                    }).ToArray()
            };

            var hasSelectedStateChanged = tagDto.IsInSelector != currentTag.IsInSelector;
            var idxNeverChanged = currentTag.GetAttribute(UiNodeAttribute.Index.AttributeName)?.HasChanges != true;

            currentTag.Update(updateTagRequest);
            // The preview is marked stale whenever any tag's membership differs from the analyzed
            // state. The message names matches or candidates depending on which list is populated.
            if (Tags.All(t => !t.HasSelectedStateChanged))
            {
                MatchesPreviewError = null;
            }
            else
            {
                if (Matches.Any()) MatchesPreviewError = string.Format(UIAutomationNext.Properties.UiPath_UIAutomationNext.MatchesPreviewErrorMessage, UIAutomationNext.Properties.UiPath_UIAutomationNext.MatchName.ToLower());
                else MatchesPreviewError = string.Format(UIAutomationNext.Properties.UiPath_UIAutomationNext.MatchesPreviewErrorMessage, UIAutomationNext.Properties.UiPath_UIAutomationNext.CandidateName.ToLower());
            }

            // A tag newly put into the selector gets its main attributes selected; missing
            // attributes are skipped by the null-conditional.
            if (hasSelectedStateChanged && currentTag.IsInSelector && s_mainAttributeByTag.TryGetValue(currentTag.Tag, out var mainAttrNames))
            {
                mainAttrNames.ForEach(attrName =>
                {
                    currentTag.GetAttribute(attrName)?
                        .Update(new UpdateSelectorAttributeRequest()
                        {
                            IsSelected = true
                        });
                });
            }

            // Tags in the selector get their live index recomputed, allowed to rewrite idx only if
            // the user never edited it. Tags taken out lose their index attribute.
            if (currentTag.IsInSelector)
            {
                await UpdateLiveStatusAsync(currentTag, idxNeverChanged, CancellationToken.None);
            }
            else
            {
                currentTag.RemoveAttribute(UiNodeAttribute.Index.AttributeName);
            }

            // A membership change alters the search container of the next tag in the selector, so
            // that tag's live status is recomputed.
            if (hasSelectedStateChanged)
            {
                var childInSelectorTag = GetChildTagsInSelector(currentTag).FirstOrDefault();
                if (childInSelectorTag != null)
                {
                    await UpdateLiveStatusAsync(childInSelectorTag, true, CancellationToken.None);
                }
            }

            SendRefreshCommand();
        }

        /// <summary>
        /// Leaving raw mode applies the text edits and re-analyzes. Because IsRawEditing is still
        /// true during that call, the edited text is not overwritten from the tags. Entering raw
        /// mode first writes the current tag state into the text.
        /// </summary>
        private async Task OnToggleRawEditor(UIAMessage request, ToggleRawEditorEvent payload, ICommunicationChannel _)
        {
            CanSave = true;
            if (!payload.Value)
            {
                await ApplyChangesAsync(performAnalysis: true, CancellationToken.None);
            }
            else
            {
                UpdateSelectorTextFromAttributes();
            }

            IsRawEditing = payload.Value;
            SendRefreshCommand();
        }

        /// <summary>
        /// Unknown identifiers are ignored after TryGetTagFromIdentifier logs them.
        /// </summary>
        private Task OnUpdateCurrentSelectedTag(UIAMessage request, UpdateCurrentSelectedTagEvent payload, ICommunicationChannel _)
        {
            if (!TryGetTagFromIdentifier(payload.Identifier, out var currentTag)) return Task.CompletedTask;

            SelectedTagId = currentTag.Identifier;
            SendRefreshCommand();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Does nothing unless Target is an IArgumentTarget. Tag edits are committed first. The
        /// selector text is then rebuilt from the tags unless raw editing is on, since in raw mode
        /// the text itself is the edit. Only after that are the selector committed and the argument
        /// written, so both see the final text.
        /// </summary>
        private async Task ApplyChangesAsync(bool performAnalysis, CancellationToken token)
        {
            if (Target is not IArgumentTarget asArgumentTarget) return;

            await ApplyChangesAsync(token);

            foreach (var tag in Tags) tag.ApplyChanges();

            if (!IsRawEditing) UpdateSelectorTextFromAttributes();
            Selector.ApplyChanges();

            UpdateSelectorArgument(asArgumentTarget);

            if (performAnalysis)
            {
                await AnalyzeAsync(token);
            }
        }

        /// <summary>
        /// With no reference element in the result, nothing new is shown and the regular selection
        /// highlights are left as they were. Otherwise those are hidden and the single computed
        /// region is shown as the target.
        /// </summary>
        private async Task ShowAdvancedAnalysisHighlightsAsync(AdvancedAnalysisResult result)
        {
            HideAdvancedAnalysisHighlights();
            if (GetHighlightedDescriptorElement(result) is not { } highlightedElement) return;

            _selectionInteraction.HideElements();
            _highlightedElement = highlightedElement;
            await _selectionInteraction.ShowCustomElementsAsync(new[] { _highlightedElement }, showFirstAsTarget: true);
        }

        /// <summary>
        /// The field is cleared even when nothing was shown, so repeated calls are harmless.
        /// </summary>
        private void HideAdvancedAnalysisHighlights()
        {
            if (_highlightedElement != null) _selectionInteraction.HideCustomElements(new[] { _highlightedElement });
            _highlightedElement = null;
        }

        private void RestoreSelectionHighlights()
        {
            HideAdvancedAnalysisHighlights();
            _selectionInteraction.ShowElements();
        }

        /// <summary>
        /// Matches by exact identifier. A miss is logged as an error and returns false with a null
        /// tag.
        /// </summary>
        private bool TryGetTagFromIdentifier(string identifier, out SelectorTagViewModel currentTag)
        {
            currentTag = Tags.FirstOrDefault(tag => tag.Identifier == identifier);
            if (currentTag != null) return true;

            _logger.Error?.Write($"Update selector tag event received with invalid id {identifier}");
            return false;
        }

        /// <summary>
        /// Unavailable when the analysis found neither matches nor candidates. NotMatched when the
        /// requested accuracy exceeds the live one: for example, Accuracy 0.9 and LiveAccuracy 0.85
        /// give NotMatched, while Accuracy 0.8 gives None.
        /// </summary>
        private MismatchType GetAccuracyMismatchType()
        {
            if (Candidates.IsNullOrEmpty() && Matches.IsNullOrEmpty()) return MismatchType.Unavailable;
            if (Accuracy > LiveAccuracy) return MismatchType.NotMatched;
            return MismatchType.None;
        }

        /// <summary>
        /// A default text method means no text check, so None. Otherwise it needs live text and
        /// treats the resolved configured text as a wildcard pattern against the live text. Both
        /// sides have their newlines normalized first, so differing line endings alone do not cause
        /// a mismatch.
        /// </summary>
        private MismatchType GetFuzzyCheckTextMismatchType()
        {
            if (FuzzyCheckTextMethod == default(GetTextMethod)) return MismatchType.None;
            if (!IsLiveFuzzyCheckTextAvailable) return MismatchType.Unavailable;

            var readOnlyNewLines = TextMatcher.NormalizeNewLines(LiveFuzzyCheckText);
            if (TextMatcher.IsWildcardMatch(TextMatcher.NormalizeNewLines(GetResolvedFuzzyCheckText()), readOnlyNewLines, false, false)) return MismatchType.None;

            return MismatchType.NotMatched;
        }

        /// <summary>
        /// Joins each in-selector, non-window tag's text with newlines, in Tags order. Null Tags
        /// yields an empty string.
        /// </summary>
        private void UpdateSelectorTextFromAttributes()
        {
            Selector.Text = string.Join(Environment.NewLine, Tags?.Where(t => t.IsInSelector && !t.IsWindowSelector).Select(t => t.GetText()).ToArray() ?? Array.Empty<string>());
        }

        /// <summary>
        /// Attribute values written in the selector text take precedence over analysis values, but
        /// only for attributes without a prefix. The dictionary is built by name, so duplicate
        /// unprefixed names would make ToDictionary throw. Tags without a parsed selector tag keep
        /// the analysis values.
        /// </summary>
        private SelectorTagViewModel GetSelectorTagViewModel(AdvancedAnalysisNode node, SelectorTagModel tagModel)
        {
            var selectorAttributes = tagModel?.Attributes
                .Where(a => string.IsNullOrWhiteSpace(a.Prefix))
                .ToDictionary(a => a.Name, a => a.Value);

            var attributes = node.Attributes.Select(a => GetSelectorAttributeViewModel(a, selectorAttributes));
            var (selectorType, queryFriendlyName, liveFriendlyName) = GetAnalysisNodeIdentifiers(node);

            return new SelectorTagViewModel(node.NodeX, selectorType, node.Tag, queryFriendlyName, liveFriendlyName, node.IsTopLevel, node.IsInSelector, node.IsMatch, node.IsLive, attributes);
        }

        /// <summary>
        /// Uses the selector text's value when the name is present there; otherwise the analysis
        /// value. Match type, selection, fuzzy level, live value and the user-defined flag always
        /// come from the analysis.
        /// </summary>
        private SelectorAttributeViewModel GetSelectorAttributeViewModel(AdvancedAnalysisNodeAttribute a, IDictionary<string, string> selectorAttributes)
        {
            var value = a.Value;
            if (selectorAttributes?.TryGetValue(a.Name, out var selectorValue) == true)
            {
                value = selectorValue;
            }

            var attributeViewModel = new SelectorAttributeViewModel(_argumentStringViewService, _variablesProvider);
            attributeViewModel.Initialize(a.Name, a.MatchType.ToStringRepresentation(), value, a.IsSelected, a.FuzzyLevel, a.LiveValue, a.IsUserDefined);
            return attributeViewModel;
        }

        /// <summary>
        /// A null errorType is treated as None. ElementNoLongerExists texts name a candidate when
        /// Candidates is non-empty, otherwise a match. AnalysisFailed shows the caller's
        /// description under a fixed title.
        /// </summary>
        private void SetError(AdvancedEditorErrorType? errorType, string errorDescription = "")
        {
            ErrorType = errorType ?? AdvancedEditorErrorType.None;
            ErrorTitle = errorType switch
            {
                AdvancedEditorErrorType.None => string.Empty,
                AdvancedEditorErrorType.ElementNoLongerExists => Candidates?.Length > 0 ? string.Format(UIAutomationNext.Properties.UiPath_UIAutomationNext.ElementNoLongerExistsErrorTitle, UIAutomationNext.Properties.UiPath_UIAutomationNext.CandidateName.ToLower()) : string.Format(UIAutomationNext.Properties.UiPath_UIAutomationNext.ElementNoLongerExistsErrorTitle, UIAutomationNext.Properties.UiPath_UIAutomationNext.MatchName.ToLower()),
                AdvancedEditorErrorType.AnalysisFailed => UIAutomationNext.Properties.UiPath_UIAutomationNext.AnalysisFailedErrorTitle,
                _ => string.Empty
            };

            ErrorDescription = errorType switch
            {
                AdvancedEditorErrorType.None => string.Empty,
                AdvancedEditorErrorType.ElementNoLongerExists => Candidates?.Length > 0 ? string.Format(UIAutomationNext.Properties.UiPath_UIAutomationNext.ElementNoLongerExistsErrorDescription, UIAutomationNext.Properties.UiPath_UIAutomationNext.CandidateName.ToLower()) : string.Format(UIAutomationNext.Properties.UiPath_UIAutomationNext.ElementNoLongerExistsErrorDescription, UIAutomationNext.Properties.UiPath_UIAutomationNext.MatchName.ToLower()),
                AdvancedEditorErrorType.AnalysisFailed => errorDescription,
                _ => string.Empty
            };
        }

        /// <summary>
        /// Asks the driver where the tag's element sits among the elements matching the tag's
        /// selector, searching within the closest in-selector parent tag or, failing that, the
        /// application. Non-live tags and a missing search cache end it early with a log. A
        /// negative index marks the tag as not matching. Only Strict selectors go on to maintain
        /// the idx attribute.
        /// </summary>
        private async Task UpdateLiveStatusAsync(SelectorTagViewModel tag, bool canUpdateIdx, CancellationToken token)
        {
            if (!tag.IsLive)
            {
                _logger.Debug?.Write("Tag is not live. Update live status can NOT be performed.");
                return;
            }

            if (_advancedAnalysisResult?.SearchCache == null)
            {
                _logger.Error?.Write("Unable to update live status. Search cache is not available.");
                return;
            }

            var parentNodeInTree = GetClosestParentTagInSelector(tag)?.UiNodeX;
            var itemNode = parentNodeInTree ?? _advancedAnalysisResult.SearchCache.ApplicationCache.Application;

            if (!_selectorService.TryCreate(tag.GetText(), out var tagSelector))
            {
                _logger.Error?.Write("Unable to update live value. Selector is not valid.");
                return;
            }

            // Overwrite the Index with the calculated value
            tagSelector.Tags.ForEach(t => t.RemoveAttribute(UiNodeAttribute.Index.AttributeName));

            // WaitAsync lets the token abandon the wait for the driver; the next line turns
            // cancellation into an exception.
            var idx = await _driverAsyncService.GetNodeIdxAsync(tag.UiNodeX, itemNode, tagSelector.AsText, 30000).WaitAsync(token);
            token.ThrowIfCancellationRequested();

            if (idx < 0)
            {
                _logger.Debug?.Write($"Idx is {idx} (negative). Tag is NOT a match. Marking IsMatch = false and IsLive = false.");
                tag.IsMatch = false;
            }
            else
            {
                _logger.Debug?.Write($"Idx is {idx} (positive). Tag is a match. Marking IsMatch = true and IsLive = true.");
                // A tag that flips from not matching to matching recomputes its first in-selector
                // child, which in turn can cascade to its own child.
                if (!tag.IsMatch)
                {
                    // Child tags must be updated last, as their search container is this tag.
                    var childInSelectorTag = GetChildTagsInSelector(tag).FirstOrDefault();
                    if (childInSelectorTag != null)
                    {
                        await UpdateLiveStatusAsync(childInSelectorTag, true, token);
                        token.ThrowIfCancellationRequested();
                    }
                }

                tag.IsMatch = true;
                // For index 0 the idx attribute is kept but unselected. For non-zero indexes it is
                // selected by default only when greater than 1: index 1 gives value "1"
                // unselected, and index 3 gives "3" selected. A user-edited idx keeps its own
                // selection and value. With canUpdateIdx false, only LiveValue is supplied and
                // null is passed for the rest.
                if (SelectorType == SelectorType.Strict)
                {
                    var idxAttribute = tag.Attributes.FirstOrDefault(a => a.Name == UiNodeAttribute.Index.AttributeName);
                    // Captured before any update, so the commit decision below reflects the user's
                    // edits and not the values written here.
                    var idxUserModified = idxAttribute != null && idxAttribute.HasChanges;
                    if (idx == 0)
                    {
                        _logger.Debug?.Write("Idx is not needed. Mark IsSelected = false.");
                        if (idxAttribute == null)
                        {
                            _logger.Debug?.Write($"Idx does not exist on the current tag. Add idx='{idx}'.");
                            idxAttribute = new SelectorAttributeViewModel(_argumentStringViewService, _variablesProvider);
                            idxAttribute.Initialize(UiNodeAttribute.Index.AttributeName, string.Empty, idx.ToString(), isSelected: false, liveValue: idx.ToString());
                            tag.AddAttribute(idxAttribute);
                        }
                        else
                        {
                            idxAttribute.Update(new UpdateSelectorAttributeRequest()
                            {
                                Name = UiNodeAttribute.Index.AttributeName,
                                IsSelected = false,
                                LiveValue = idx.ToString()
                            });
                        }
                    }
                    else
                    {
                        var isSelected = idxAttribute?.HasChanges == true ? idxAttribute.IsSelected : idx > 1;
                        var value = idxAttribute?.HasChanges == true ? idxAttribute.Value : idx.ToString();
                        _logger.Debug?.Write($"Idx is needed. HasAttribute = {idxAttribute != null}, HasChanges = {idxAttribute?.HasChanges ?? false}, IsSelected = {isSelected}, Value = {value}.");
                        if (idxAttribute == null)
                        {
                            _logger.Debug?.Write($"Idx does not exist on the current tag. Add idx='{idx}'.");
                            idxAttribute = new SelectorAttributeViewModel(_argumentStringViewService, _variablesProvider);
                            idxAttribute.Initialize(UiNodeAttribute.Index.AttributeName, string.Empty, value, isSelected, liveValue: idx.ToString());
                            tag.AddAttribute(idxAttribute);
                        }
                        else
                        {
                            idxAttribute.Update(new UpdateSelectorAttributeRequest()
                            {
                                Name = UiNodeAttribute.Index.AttributeName,
                                IsSelected = canUpdateIdx ? isSelected : null,
                                Value = canUpdateIdx ? value : null,
                                LiveValue = idx.ToString()
                            });
                        }
                    }
                    // If idx hasn't changed, add updated value to the selector now
                    // Otherwise, wait for user to accept or revert changes
                    if (canUpdateIdx && !idxUserModified)
                    {
                        idxAttribute.ApplyChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the tags after parentTag in Tags order that are in the selector. For example,
        /// Tags [A, B, C, D] with B and D in the selector and parent A give B and D. A parent not
        /// found in Tags yields nothing.
        /// </summary>
        private IEnumerable<SelectorTagViewModel> GetChildTagsInSelector(SelectorTagViewModel parentTag)
        {
            return Tags.SkipWhile(t => t != parentTag).Skip(1).Where(t => t.IsInSelector);
        }

        /// <summary>
        /// Returns the last in-selector tag before childTag. For example, [A in, B out, C in] gives
        /// A for C and null for A. A child that is not among the in-selector tags gets the last
        /// in-selector tag of the whole list.
        /// </summary>
        private SelectorTagViewModel GetClosestParentTagInSelector(SelectorTagViewModel childTag)
        {
            SelectorTagViewModel closestParentInSelectorTag = null;
            foreach (var tag in Tags.Where(t => t.IsInSelector))
            {
                if (childTag == tag)
                {
                    break;
                }

                closestParentInSelectorTag = tag;
            }

            return closestParentInSelectorTag;
        }

        /// <summary>
        /// The type comes from s_typeByTag or falls back to upper-cased Control. The query name
        /// falls back to that type when no main attribute has a value.
        /// </summary>
        private static (string Type, string QueryFriendlyName, string LiveFriendlyName) GetAnalysisNodeIdentifiers(AdvancedAnalysisNode node)
        {
            var selectorType = UIAutomationNext.Properties.UiPath_UIAutomationNext.Control.ToUpper();
            if (s_typeByTag.TryGetValue(node.Tag, out var type)) selectorType = type;

            var queryFriendlyName = GetQueryFriendlyName(node) ?? selectorType;
            var liveFriendlyName = GetLiveFriendlyName(node);

            return (selectorType, queryFriendlyName, liveFriendlyName);
        }

        /// <summary>
        /// Attribute names are compared with ==, so case-sensitively. Returns null for unlisted tag
        /// kinds or when every main attribute is blank.
        /// </summary>
        private static string GetQueryFriendlyName(AdvancedAnalysisNode node)
        {
            if (!s_mainAttributeByTag.TryGetValue(node.Tag, out var mainAttrNames)) return null;

            foreach (var attributeName in mainAttrNames)
            {
                var attr = node.Attributes.FirstOrDefault(a => a.Name == attributeName);
                if (!string.IsNullOrWhiteSpace(attr?.Value)) return attr.Value;
            }

            return null;
        }

        /// <summary>
        /// Builds space-separated name='value' pairs in the configured attribute order, reading
        /// live values for live nodes and stored values otherwise. Blank values are dropped. For
        /// example, a wnd node with an application and a title but a blank class name yields two
        /// pairs, application first. Lookup is case-insensitive, so two attributes differing only
        /// in case would make ToDictionary throw.
        /// </summary>
        private static string GetLiveFriendlyName(AdvancedAnalysisNode node)
        {
            var attributes = s_liveFriendlyNameDefaultAttributes;
            if (s_liveFriendlyNameAttributesByTag.TryGetValue(node.Tag, out var tagSpecificAttributes)) attributes = tagSpecificAttributes;

            var analysisAttributes = new List<AdvancedAnalysisNodeAttribute>();
            var attributesByName = node.Attributes.ToDictionary(a => a.Name, a => a, StringComparer.InvariantCultureIgnoreCase);
            foreach (var attributeName in attributes)
            {
                if (attributesByName.TryGetValue(attributeName, out var analysisAttribute)) analysisAttributes.Add(analysisAttribute);
            }

            return string.Join(" ", analysisAttributes
                .Select(a => (a.Name, Value: FormatLiveFriendlyNameAttributeValue(a.Name, node.IsLive ? a.LiveValue : a.Value)))
                .Where(a => !string.IsNullOrWhiteSpace(a.Value))
                .Select(a => $"{a.Name}='{a.Value}'")
                .ToArray());
        }

        /// <summary>
        /// Trims the value and returns blank or null values as they are. Role, HTML tag and ARIA
        /// role values are kept whole. Every other value is cut to
        /// LiveFriendlyNameMaxAttributeLength through Truncate.
        /// </summary>
        private static string FormatLiveFriendlyNameAttributeValue(string name, string value)
        {
            var result = value?.Trim();
            if (string.IsNullOrWhiteSpace(result)) return result;
            if (name.Equals(UiNodeAttribute.Role.AttributeName, StringComparison.OrdinalIgnoreCase)) return result;
            if (name.Equals(UiNodeAttribute.HtmlTag.AttributeName, StringComparison.OrdinalIgnoreCase)) return result;
            if (name.Equals(UiNodeAttribute.AriaRole, StringComparison.OrdinalIgnoreCase)) return result;

            result = result.Truncate(LiveFriendlyNameMaxAttributeLength);
            return result;
        }

        /// <summary>
        /// Returns null when the hierarchy has no reference element. The reference region is
        /// relative to the application area, so it is offset by that area's location: a region at
        /// (10, 20) in an area at (100, 200) ends up at (110, 220).
        /// </summary>
        private static IMatchDescriptorElement GetHighlightedDescriptorElement(AdvancedAnalysisResult result)
        {
            var applicationAreaLocation = result.SearchCache.ApplicationCache.ApplicationArea.Location;
            var referenceElement = result.Hierarchy.ReferenceElement;
            if (referenceElement == null) return null;

            var absoluteRegion = referenceElement.Region;
            absoluteRegion.Offset(applicationAreaLocation);
            // The element carries the reference score and the default search step.
            return new MatchDescriptorElement(absoluteRegion, referenceElement.Score, default(TargetSearchSteps));
        }
    }
}
