/*
 * Selects an item in a Workday dropdown, returning IncompatibleStrategy for other frameworks and
 * throwing FrameworkExecutionException when selection fails. For single-select fields it passes
 * itself as the callback to SelectWebItemAsync, which calls back into OpenDropdownAsync and
 * SelectOptionAsync. For multi-select fields it first records the already-selected items in
 * _initialItems and stops early if the source text matches one. Otherwise it retries selection
 * with each candidate text, stored in _currentSourceText for SearchAsync to type. The selectors
 * come from a WorkdayConfig fetched at the start of each execution, so the callbacks depend on
 * that fetch having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("WorkdaySelectItemStrategy.V1")]
    internal class WorkdaySelectItemStrategy : BaseStrategy, IWebDropdownSelectCallback
    {
        private readonly IExecutionActionService _executionActionService;
        private readonly IExecutionUtilsService _executionUtilsService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IDriverService _driverService;
        private readonly ITextItemMatchingService _textItemMatchingService;
        private readonly IServerConfigurationService _serverConfigurationService;
        private readonly Models.Config _config;

        /// <summary>
        /// Reloaded on every execution and replaced by a default WorkdayConfig when the server
        /// returns none; every selector getter below reads it.
        /// </summary>
        private WorkdayConfig _workdayConfig;

        /// <summary>
        /// Contains options that are already selected.
        /// </summary>
        private string[] _initialItems;
        /// <summary>
        /// Candidate text for the current multi-select attempt, written by the loop in
        /// WorkdayExecuteInternalAsync just before each SelectWebItemAsync call and read back by
        /// SearchAsync.
        /// </summary>
        private string _currentSourceText;

        public WorkdaySelectItemStrategy(IExecutionActionService executionActionService,
                                         IExecutionUtilsService executionUtilsService,
                                         IDriverAsyncService driverAsyncService,
                                         IDriverService driverService,
                                         ITextItemMatchingService textItemMatchingService,
                                         IConfigService configService,
                                         IServerConfigurationService serverConfigurationService,
                                         IExecutionInteractionService executionInteractionService,
                                         IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
            _executionActionService = executionActionService;
            _executionUtilsService = executionUtilsService;
            _driverAsyncService = driverAsyncService;
            _driverService = driverService;
            _textItemMatchingService = textItemMatchingService;
            _serverConfigurationService = serverConfigurationService;
            _config = configService.Get();
        }

        /// <summary>
        /// Callback settings: no debounce wait, the field is cleared before typing, options are not
        /// virtualized, and multi-option selection is not offered, which matches SelectOptionsAsync
        /// throwing.
        /// </summary>
        public bool ShouldWaitForRequestDebounce => false;
        public bool ClearBeforeTyping => true;
        public bool UsesItemVirtualization => false;
        public bool IsMultiSelectSupported => false;

        /// <summary>
        /// Single-select fields only need the dropdown opened; multi-select fields go through
        /// SearchAsync, which types the search text and may report that Workday already picked the
        /// item. Missing framework info or any other select type gives Failed.
        /// </summary>
        async Task<DropdownOpenResult> IWebDropdownSelectCallback.OpenDropdownAsync(IExecutionContext context, string runId, CancellationToken token)
        {
            if (!context.TryGetFrameworkInfo<WorkdayFrameworkInfo>(out var frameworkInfo))
            {
                return DropdownOpenResult.Failed;
            }

            if (frameworkInfo.SelectType == WorkdaySelectType.Select)
            {
                return await OpenAsync(context, token);
            }
            else if (frameworkInfo.SelectType == WorkdaySelectType.MultiSelect)
            {
                return await SearchAsync(context, token);
            }

            return DropdownOpenResult.Failed;
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            var frameworkType = context.GetFrameworkType();
            if (frameworkType != DOMFrameworkType.Workday)
            {
                return SemanticResultCode.IncompatibleStrategy;
            }

            if (!await WorkdayExecuteInternalAsync(context, token))
            {
                throw new FrameworkExecutionException(DOMFrameworkType.Workday);
            }

            return SemanticResultCode.Success;
        }

        private async Task<bool> WorkdayExecuteInternalAsync(IExecutionContext context, CancellationToken token)
        {
            if (!context.TryGetFrameworkInfo<WorkdayFrameworkInfo>(out var asWorkdayFrameworkInfo))
            {
                return false;
            }

            // Cleared so that a snapshot from an earlier run cannot reach this run's comparisons.
            _initialItems = null;
            var config = await _serverConfigurationService.GetAsync<WorkdayConfig>(ServerConfigurationKey.WorkdayConfig, token);
            _workdayConfig = config ?? new WorkdayConfig();
            token.ThrowIfCancellationRequested();

            var result = false;

            if (asWorkdayFrameworkInfo.SelectType == WorkdaySelectType.Select)
            {
                // Focus is cleared whether or not the selection succeeded, and only then is the
                // selection result reported.
                var selectionResult = await _executionActionService.SelectWebItemAsync(context, this, token);
                await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ClearFocusAsync(context, token));

                return selectionResult.ResultCode.IsSuccesfull();
            }

            var sourceText = context.Matching.SourceElement.Value;
            var initialItems = await GetSelectedItemsAsync(context, token);

            // A null result becomes an empty array, so the match check below and the SequenceEqual
            // in SearchAsync always have a list to work on.
            _initialItems = initialItems ?? Array.Empty<string>();

            // If the wanted item is already among the selected items, nothing is typed and the run
            // counts as a success.
            if (_initialItems.GetMatchingItem(sourceText) != null)
            {
                return true;
            }

            // Candidates from GetNextSourceText are tried in order, and the first successful
            // selection ends the loop; if none succeeds, result stays false and the caller throws.
            foreach (var x in sourceText.GetNextSourceText(GenerateSourceDirection.Right2Left, ' '))
            {
                token.ThrowIfCancellationRequested();
                _currentSourceText = x;
                if ((await _executionActionService.SelectWebItemAsync(context, this, token)).ResultCode.IsSuccesfull())
                {
                    result = true;
                    break;
                }
            }

            // Focus is cleared after the loop whether or not any candidate was selected.
            await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ClearFocusAsync(context, token));

            return result;
        }

        /// <summary>
        /// For multi-select, an option is clicked only if it has a child matching
        /// MultiSelectSelectableItemSelector; without one, false is returned and nothing is
        /// clicked. Any other select type is clicked directly.
        /// </summary>
        async Task<bool> IWebDropdownSelectCallback.SelectOptionAsync(IUiNodeX dropdownOption, IExecutionContext context, CancellationToken token)
        {
            var selectType = WorkdaySelectType.None;
            if (context.TryGetFrameworkInfo<WorkdayFrameworkInfo>(out var frameworkInfo))
            {
                selectType = frameworkInfo.SelectType;
            }

            if (selectType == WorkdaySelectType.MultiSelect)
            {
                var selectableItems = await _driverService.GetChildrenAsync(dropdownOption, _workdayConfig.MultiSelectSelectableItemSelector, 0, token);
                if (selectableItems?.Any() != true)
                {
                    return false;
                }
            }

            return await _executionActionService.ClickAsync(dropdownOption, context.InputMethod, token);
        }

        Task<bool> IWebDropdownSelectCallback.SelectOptionsAsync(List<IUiNodeX> dropdownOptions, IExecutionContext context, CancellationToken token)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The result of TryOpenDropDownAsync is not checked here; whether to continue depends on
        /// WaitForPopupLoadingAsync finding the popup. An empty or blank _currentSourceText also
        /// gives Failed before anything is typed.
        /// </summary>
        private async Task<DropdownOpenResult> SearchAsync(IExecutionContext context, CancellationToken token)
        {
            var targetNode = context.TargetNode;

            await _executionActionService.TryOpenDropDownAsync(context, token);
            token.ThrowIfCancellationRequested();

            if (!await WaitForPopupLoadingAsync(context.TargetApp, token))
            {
                return DropdownOpenResult.Failed;
            }

            token.ThrowIfCancellationRequested();

            var sourceText = _currentSourceText;
            if (string.IsNullOrWhiteSpace(sourceText))
            {
                return DropdownOpenResult.Failed;
            }

            // Appends an Enter key token so the search is submitted after typing; for example,
            // "Finance Team" is typed as "Finance Team[k(enter)]".
            sourceText += "[k(enter)]";

            await _executionUtilsService.ExecuteWithRefreshAsync(context, () => _executionActionService.TypeAsync(context, sourceText, TypeOptions.Overwrite, NPosition.Left, 0, 0, token));

            token.ThrowIfCancellationRequested();

            // This second wait's result is ignored; it only gives the search results time to load
            // before the selection is read again.
            await WaitForPopupLoadingAsync(context.TargetApp, token);
            token.ThrowIfCancellationRequested();

            // If the selected items differ from the snapshot taken before typing, Workday picked
            // an item on Enter, so AutoSelected is returned. Otherwise Opened lets the caller
            // choose from the list. SequenceEqual is order-sensitive, so a reordered list also
            // counts as a change.
            if (!(await _executionUtilsService.ExecuteWithRefreshAsync(context, () => GetSelectedItemsAsync(context, token))).SequenceEqual(_initialItems))
            {
                return DropdownOpenResult.AutoSelected;
            }

            return DropdownOpenResult.Opened;
        }

        private async Task<DropdownOpenResult> OpenAsync(IExecutionContext context, CancellationToken token)
        {
            if (!await _executionActionService.TryOpenDropDownAsync(context, token))
            {
                return DropdownOpenResult.Failed;
            }

            token.ThrowIfCancellationRequested();

            return DropdownOpenResult.Opened;
        }

        /// <summary>
        /// Waits first for the popup to be visible, then polls every 10 ms until no loading
        /// indicator is visible, bounded by DropdownMaxLoadingTimeoutMs. It returns true once the
        /// popup was found, whatever the loading poll ended with.
        /// </summary>
        private async Task<bool> WaitForPopupLoadingAsync(IUiNodeX node, CancellationToken token)
        {
            if (!await WaitForPopupAsync(node, token))
            {
                return false;
            }

            token.ThrowIfCancellationRequested();

            await Retry<bool>.DoAsync(async () =>
            {
                await Task.Delay(10, token);
                // Cancellation ends the poll with false instead of throwing; the check after Retry
                // then throws.
                if (token.IsCancellationRequested)
                {
                    return false;
                }

                var partialSelectorData = new PartialSelectorData
                {
                    Selector = GetPopupLoadingSelector() ?? string.Empty,
                    FindAll = false,
                };

                var loadingResults = await _driverAsyncService.MultiFindAsync(node, new[] { partialSelectorData }, NWaitForReady.Complete,
                    NElementVisibility.Visible, token: token);

                var loadingResult = loadingResults.FirstOrDefault();
                // The poll reports done (true) when the find returns no match, meaning no loading
                // indicator is visible.
                return (loadingResult.Value?.Matches?.Select(f => f.NodeX).ToArray()).IsNullOrEmpty();
            }, _config.Web.DropdownMaxLoadingTimeoutMs);

            token.ThrowIfCancellationRequested();
            return true;
        }

        private async Task<bool> WaitForPopupAsync(IUiNodeX node, CancellationToken token)
        {
            PartialSelectorData partialSelectorData;
            partialSelectorData = new PartialSelectorData
            {
                Selector = GetPopupSelector() ?? string.Empty,
                FindAll = false,
            };
            // The find is bounded by DropdownMaxLoadingTimeoutMs; no visible popup within that
            // time gives false.
            var popupResult = await _driverAsyncService.MultiFindAsync(node, new[] { partialSelectorData }, NWaitForReady.Complete,
                NElementVisibility.Visible, _config.Web.DropdownMaxLoadingTimeoutMs, token);

            var popupResultItem = popupResult.FirstOrDefault();

            var popup = popupResultItem.Value?.Matches?.Select(f => f.NodeX).ToArray();
            token.ThrowIfCancellationRequested();

            if (popup.IsNullOrEmpty())
            {
                return false;
            }

            // Unless fast execution is enabled, waits an extra 200 ms after the popup appears so
            // it can settle.
            if (!_config.Settings.EnableFastExecution)
            {
                await Task.Delay(200, token);
            }

            return true;
        }

        private Task ClearFocusAsync(IExecutionContext context, CancellationToken token)
        {
            return _executionActionService.TryClearFocusAsync(context, token);
        }

        /// <summary>
        /// Used twice: once to take the snapshot before typing and once to detect an auto-selection
        /// after Enter. The selector is the container selector followed by the item selector, so
        /// only items inside the selection container are found, all of them because FindAll is
        /// true. Their visible inner texts are returned in document order, or an empty array when
        /// nothing matches or no attributes come back.
        /// </summary>
        private async Task<string[]> GetSelectedItemsAsync(IExecutionContext context, CancellationToken token)
        {
            PartialSelectorData partialSelectorData;
            partialSelectorData = new PartialSelectorData
            {
                Selector = GetMultiSelectSelectionContainerSelector() + GetMultiSelectItemSelector(),
                FindAll = true,
            };
            var findResults = await _driverAsyncService.MultiFindAsync(context.TargetNode, new[]
            {
                partialSelectorData
            }, NWaitForReady.Complete, NElementVisibility.Visible, _config.Web.DropdownMaxLoadingTimeoutMs, token);

            var res = findResults.FirstOrDefault();
            var value = res.Value;

            var nodes = value?.Matches?.Select(f => f.NodeX).ToArray();

            if (nodes.IsNullOrEmpty())
            {
                return Array.Empty<string>();
            }

            token.ThrowIfCancellationRequested();
            var attributes = await _driverService.GetAttributeAsync<string>(nodes, UiNodeAttribute.HtmlVisibleInnerText);
            token.ThrowIfCancellationRequested();

            if (attributes == null)
            {
                return Array.Empty<string>();
            }

            return attributes.Select(f => f.Value).ToArray();
        }

        /// <summary>
        /// The selector getters read _workdayConfig, which is null until
        /// WorkdayExecuteInternalAsync has loaded it.
        /// </summary>
        private string GetMultiSelectSelectionContainerSelector()
        {
            return _workdayConfig.MultiSelectSelectionContainerSelector;
        }

        private string GetMultiSelectItemSelector()
        {
            return _workdayConfig.MultiSelectItemSelector;
        }

        private string GetPopupSelector()
        {
            return _workdayConfig.PopupSelector;
        }

        private string GetPopupLoadingSelector()
        {
            return _workdayConfig.PopupLoadingSelector;
        }
    }
}
