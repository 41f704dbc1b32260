/*
 * Fills the fields of a target application from a schema matching, one group of mappings at a
 * time. A run brings the application to the foreground and computes the offset between the window
 * and the captured image area. For browsers it also loads a per-application execution cache.
 * Mappings are split into table, date-time and plain groups, and each field is executed through
 * the form field or table executor. A UI automation failure triggers DOM recovery, which replaces
 * the remaining groups and restarts the loop over them. After a successful run on a browser, the
 * page is extracted again to find newly appeared fields, which are rematched through the request
 * callback and executed in further runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution;
using UiPath.Semantic.Activities.Execution.Engine;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using ExecutionContext = UiPath.Semantic.Activities.Execution.Engine.ExecutionContext;

namespace UiPath.Semantic.Activities.Services;

internal class ExecuteSchemaWithDriverService : IExecuteSchemaWithDriverService
{
    /// <summary>
    /// Used only when the browser navigated during a run. Recovery must keep at least this share of
    /// the original groups, or the run ends with BrowserNavigationSchemaMismatch. With 10 groups, 7
    /// recovered gives 0.7 and ends the run, while 8 gives 0.8 and continues.
    /// </summary>
    private const float MinBrowserNavigationRecoveryRatio = 0.8f;
    /// <summary>
    /// runId starts at 0 and is pre-incremented before this comparison. That allows at most five
    /// dynamic rematch passes, so at most six schema executions in total for one public call.
    /// </summary>
    private const int MaxDynamicFormsRuns = 5;

    private readonly IServiceResolver _serviceResolver;
    private readonly IFormFieldExecutor _executor;
    private readonly ITableExecutor _tableExecutor;
    private readonly IDriverService _driverService;
    private readonly IActivityActionService _activityActionService;
    private readonly IDOMAutoRecoveryService _autoRecoveryService;
    private readonly IConfigService _configService;
    private readonly IPersistenceService _persistenceService;
    private readonly IApplicationIdentifierProvider _applicationIdentifierProvider;
    private readonly IExecutionInteractionService _executionInteractionService;
    private readonly ISemanticTelemetryService _telemetryService;
    private readonly IPerformanceLogger _perfLogger;
    private readonly IExecutionTriggersScopeFactory _executionTriggersScopeFactory;
    private readonly IDOMExtractLiveValueService _extractLiveValueService;
    private readonly IExecutionDataCollectionService _executionDataCollection;
    private readonly IDOMExtractorService _domExtractorService;
    private readonly IIndicatedDataService _indicateDataService;
    private readonly ISchemaMatchingRowsService _schemaMatchingRowsService;
    private readonly IExecutionValidationService _validationService;

    public ExecuteSchemaWithDriverService(
        IServiceResolver serviceResolver,
        IFormFieldExecutor executor,
        ITableExecutor tableExecutor,
        IDriverService driverService,
        IActivityActionService activityActionService,
        IDOMAutoRecoveryService autoRecoveryService,
        IConfigService configService,
        IPersistenceService persistenceService,
        IApplicationIdentifierProvider applicationIdentifierProvider,
        IExecutionInteractionService executionInteractionService,
        ISemanticTelemetryService telemetryService,
        ITaggedLoggerFactory loggerFactory,
        IExecutionTriggersScopeFactory executionTriggersScopeFactory,
        IDOMExtractLiveValueService extractLiveValueService,
        IExecutionDataCollectionService executionDataCollection,
        IDOMExtractorService domExtractorService,
        IIndicatedDataService indicateDataService,
        ISchemaMatchingRowsService schemaMatchingRowsService,
        IExecutionValidationService validationService
        )
    {
        _serviceResolver = serviceResolver;
        _executor = executor;
        _tableExecutor = tableExecutor;
        _activityActionService = activityActionService;
        _autoRecoveryService = autoRecoveryService;
        _driverService = driverService;
        _configService = configService;
        _persistenceService = persistenceService;
        _executionInteractionService = executionInteractionService;
        _applicationIdentifierProvider = applicationIdentifierProvider;
        _telemetryService = telemetryService;
        _executionTriggersScopeFactory = executionTriggersScopeFactory;
        _extractLiveValueService = extractLiveValueService;
        _executionDataCollection = executionDataCollection;
        _domExtractorService = domExtractorService;
        _indicateDataService = indicateDataService;
        _schemaMatchingRowsService = schemaMatchingRowsService;
        _validationService = validationService;
        // A single performance logger tagged "ExecuteAsync" is shared by every method in this
        // class, so all steps and messages of a run appear under that one tag.
        _perfLogger = loggerFactory.Create<ExecuteSchemaWithDriverService>().GetPerformanceLogger("ExecuteAsync");
    }

    /// <summary>
    /// Public entry point. It starts the recursive run chain with an empty list of already seen
    /// destination keys and run number 0.
    /// </summary>
    public Task<SchemaExecutionResult> ExecuteAsync(ExecuteSchemaRequest request, CancellationToken token)
    {
        return ExecuteAsync(request, new List<string>(), runId: 0, token);
    }

    /// <summary>
    /// Each recursion level executes the current matching and then, on success, looks for dynamic
    /// fields. extractedDestinationKeys is shared across all levels, so every pass filters out
    /// fields known from earlier passes. Only the level that ends the chain calls NotifyWrappingUp;
    /// outer levels return its result unchanged.
    /// </summary>
    private async Task<SchemaExecutionResult> ExecuteAsync(ExecuteSchemaRequest request, List<string> extractedDestinationKeys, int runId, CancellationToken token)
    {
        var result = await ExecuteSchemaAsync(request, token);
        // Short-circuit evaluation means runId is only incremented when the run succeeded. Any
        // other result code ends the chain at once.
        if (result.ResultCode == SchemaExecutionResultCode.Success && ++runId <= MaxDynamicFormsRuns)
        {
            var newSchemaMatching = await GetDynamicSchemaMatching(request, extractedDestinationKeys, token);
            if (newSchemaMatching == null)
            {
                request.Callback?.NotifyWrappingUp();
                return result;
            }

            // The caller's request object is mutated, so the next pass and the caller both see the
            // new matching.
            request.SchemaMatching = newSchemaMatching;
            return await ExecuteAsync(request, extractedDestinationKeys, runId, token);
        }

        request.Callback?.NotifyWrappingUp();
        return result;
    }

    private Task<SchemaExecutionResult> ExecuteSchemaAsync(ExecuteSchemaRequest request, CancellationToken token)
    {
        // The default is stored on the request itself so that every execution context built later
        // in this run carries non-null options.
        request.Options ??= SetValueOptions.Default;

        // The whole run executes on the thread pool. Passing the token means a cancellation before
        // the task starts cancels it without running anything.
        return Task.Run(async () =>
        {
            // Per-field data collection is reset so each pass, including dynamic passes, reports
            // only its own fields.
            _executionDataCollection.ResetDataCollection();
            await _driverService.ToForegroundSafe(request.TargetApp);
            // A failed position lookup is mapped to Rectangle.Empty, so both null and an empty
            // rectangle end the run with an exception before any field is touched.
            var location = _driverService.GetPositionWithRetry(request.TargetApp) ?? Rectangle.Empty;
            if (location == Rectangle.Empty)
            {
                throw new UiNodeCannotGetRectangleException(UiPath_UIAutomationNext.DriverErrGetRectangle);
            }
            // This offset is added to image-derived element areas when an element has no live
            // node. A window at (100,50) and an image area at (110,80) give (10,30). Math.Abs is
            // applied per axis, so only the distance is kept.
            var imageAreaOffset = new Point(Math.Abs(location.X - request.ImageArea.X), Math.Abs(location.Y - request.ImageArea.Y));

            var identifier = GetApplicationIdentifier(request.TargetApp, request.BrowserType);
            // Only browsers get a cache. When none is stored, a new empty container is created
            // with the same identifier. For non-browsers the cache is null, which disables both
            // cache writes and the save in the finally block.
            var cache = request.IsBrowser ? await TryLoadExecutionCacheAsync(identifier) ?? new ExecutionCacheContainer(identifier) : null;
            var executionResults = new List<ExecutionResult>();
            try
            {
                // The triggers scope lives for the whole group loop. Its navigation flag is read
                // and reset whenever a group fails.
                using var executionTriggersScope = _executionTriggersScopeFactory.Create(request);
                // Mappings without a target element or with an empty source value are dropped
                // before grouping, so these groups never contain them.
                var schemaMatchingElements = request.SchemaMatching.Mappings
                    .Where(CanUseSchemaMatchingElementForPaste)
                    .OrderByTargetPriority()
                    .ToList();
                _perfLogger.StepStart("Start execution.");
                // Holds identifiers of groups that already went through recovery. A second failure
                // of such a group skips recovery and moves on to the next group instead of
                // looping.
                var recoveredGroupCache = new HashSet<string>();
                // Grouping also refreshes live browser nodes, so it is awaited before the loop
                // starts.
                var groups = (await GetSchemaMatchingGroupsAsync(schemaMatchingElements, browserType: request.BrowserType)).ToArray();
                for (var i = 0; i < groups.Length; i++)
                {
                    token.ThrowIfCancellationRequested();
                    var group = groups[i];
                    try
                    {
                        ExecuteGroupResult groupResult;
                        if (group.IsTable())
                        {
                            groupResult = await ExecuteTableGroupAsync(request, group, imageAreaOffset, cache, token);
                        }
                        else if (group.IsDateTime())
                        {
                            groupResult = await ExecuteDateTimeGroupAsync(request, group, imageAreaOffset, cache, token);
                        }
                        else
                        {
                            groupResult = await ExecutePlainGroupAsync(request, group, imageAreaOffset, cache, token);
                        }

                        executionResults.AddRange(groupResult.ExecutionResults);
                    }
                    catch (ExecutionValidationException)
                    {
                        // Validation failures stop the whole run immediately and bypass recovery.
                        throw;
                    }
                    catch (UiAutomationException)
                    {
                        // The navigation status is consumed here. A later failure therefore only
                        // reports navigation that happened after this point.
                        var recoveryRequest = new RecoverSchemaMatchingRequest
                        {
                            SchemaRequest = request,
                            Groups = groups,
                            RecoveredGroupCache = recoveredGroupCache,
                            HasBrowserNavigated = executionTriggersScope.GetAndResetNavigationStatus(),
                            FailedGroupIndex = i
                        };
                        var recoveredGroups = await RecoverSchemaMatchingGroupsAsync(recoveryRequest, token);
                        // Null means this group was already recovered once: the loop continues
                        // with the next group and the failed group adds no results. An empty array
                        // means nothing was recovered: without navigation, the loop ends after the
                        // reset below and the run still reports Success with the results collected
                        // so far.
                        if (recoveredGroups != null)
                        {
                            // The loop is running, so groups.Length is at least one here. An empty
                            // recovery after navigation gives a ratio of 0 and always ends with
                            // BrowserNavigationSchemaMismatch.
                            if (recoveryRequest.HasBrowserNavigated && (float)recoveredGroups.Length / groups.Length < MinBrowserNavigationRecoveryRatio)
                            {
                                return new SchemaExecutionResult
                                {
                                    ResultCode = SchemaExecutionResultCode.BrowserNavigationSchemaMismatch
                                };
                            }

                            groups = recoveredGroups;
                            // Setting -1 makes the loop increment start again at index 0 of the
                            // recovered groups. executionResults is not cleared, so groups
                            // executed again after a navigation restart add further results.
                            i = -1;
                        }
                    }
                }
            }
            finally
            {
                // The finally block saves the cache even when the run throws, is cancelled or
                // returns a mismatch. Failures while saving are reported to telemetry and never
                // escape.
                await TrySaveExecutionCacheAsync(cache);
                _perfLogger.StepEnd("End execution.");
            }

            // Success only means the loop finished. The outcome of each field is carried in
            // FieldResults.
            return new SchemaExecutionResult
            {
                ResultCode = SchemaExecutionResultCode.Success,
                FieldResults = executionResults.ToArray()
            };
        }, token);
    }

    /// <summary>
    /// Plain groups are resolved as row 0 through the rows service and executed field by field.
    /// Cancellation is checked both before and after each pause wait, so a cancel issued while
    /// paused stops before the next field is written.
    /// </summary>
    private async Task<ExecuteGroupResult> ExecutePlainGroupAsync(ExecuteSchemaRequest request, SchemaMatchingGroup group, Point offset, ExecutionCacheContainer cache, CancellationToken token)
    {
        _perfLogger.Info?.Write($"Start execution for simple group. {group}.");

        var elements = await GetRowAsync(0, request, group, token);
        token.ThrowIfCancellationRequested();

        var results = new List<ExecutionResult>();
        foreach (var field in elements)
        {
            token.ThrowIfCancellationRequested();
            await request.Callback.WaitForPauseAsync();
            token.ThrowIfCancellationRequested();
            var result = await ExecuteFieldAsync(request, field, offset, cache, token);
            results.Add(result);
        }

        return new ExecuteGroupResult(results);
    }

    /// <summary>
    /// The first element of row 0 is split into one element per component described by its
    /// date-time group info. If the source value cannot be parsed with that format, the split
    /// yields nothing and no field of the group is executed. Without group info, the row is
    /// executed as is.
    /// </summary>
    private async Task<ExecuteGroupResult> ExecuteDateTimeGroupAsync(ExecuteSchemaRequest request, SchemaMatchingGroup group, Point offset, ExecutionCacheContainer cache, CancellationToken token)
    {
        _perfLogger.Info?.Write($"Start execution for date time group. {group}.");

        var elements = await GetRowAsync(0, request, group, token);
        token.ThrowIfCancellationRequested();

        var element = elements.First();
        if (element.TargetElement.TryGetDateTimeGroupInfo(out var dateTimeGroupInfo))
        {
            elements = GetDateTimeSchemaMatchingElements(element, dateTimeGroupInfo).ToArray();
        }

        var results = new List<ExecutionResult>();
        foreach (var field in elements)
        {
            token.ThrowIfCancellationRequested();
            await request.Callback.WaitForPauseAsync();
            token.ThrowIfCancellationRequested();
            var result = await ExecuteFieldAsync(request, field, offset, cache, token);
            results.Add(result);
        }

        return new ExecuteGroupResult(results);
    }

    /// <summary>
    /// Table execution is bracketed by begin and end calls on the table executor, and each row by
    /// begin and end row calls. Cells are matched to the group's columns by target identifier and
    /// resolved to concrete cell elements. Failures to build a context or to start a row stop the
    /// table and return the results collected so far.
    /// </summary>
    private async Task<ExecuteGroupResult> ExecuteTableGroupAsync(ExecuteSchemaRequest request, SchemaMatchingGroup group, Point offset, ExecutionCacheContainer cache, CancellationToken token)
    {
        _perfLogger.Info?.Write($"Start execution for table. {group}.");
        // An empty table group returns no results and never calls the table executor.
        if (!group.Elements.Any())
        {
            return new ExecuteGroupResult(Enumerable.Empty<ExecutionResult>());
        }

        var element = group.Elements.First();
        // The first element must have a raw UI node and be scrolled into view; otherwise the table
        // is skipped with no results.
        if (!element.TargetElement.TryGetRawUiNodeElement(out var firstElementRawUiNodeElement) || !_driverService.TryScrollIntoView(firstElementRawUiNodeElement.Node))
        {
            _perfLogger.Error?.Write("Unable to bring table into view.");
            return new ExecuteGroupResult(Enumerable.Empty<ExecutionResult>());
        }

        var tableContext = CreateExecutionContext(request, element, offset);
        if (tableContext == null)
        {
            _perfLogger.Error?.Write("Unable to create table context.");
            return new ExecuteGroupResult(Enumerable.Empty<ExecutionResult>());
        }

        var executionResults = new List<ExecutionResult>();

        try
        {
            await _tableExecutor.BeginTableExecutionAsync(tableContext, token);
            token.ThrowIfCancellationRequested();

            var columns = group.Elements.Select(e => SchemaColumnDefinition.From(e.SourceElement)).ToArray();
            // The row count comes from the source schema for these columns. A missing schema gives
            // 0 rows, but the table begin and end calls still run.
            var rowCount = request.SchemaMatching?.SourceSchema?.GetRowCount(columns) ?? 0;
            for (var row = 0; row < rowCount; row++)
            {
                _perfLogger.Info?.Write($"Start execution for row {row}. {group}");
                token.ThrowIfCancellationRequested();
                var allElementsOnRow = await GetRowAsync(row, request, group, token);
                token.ThrowIfCancellationRequested();
                // A row that resolves to no elements is skipped without calling the row begin or
                // end methods.
                if (!allElementsOnRow.Any())
                {
                    _perfLogger.Info?.Write($"No element found for table on row {row}. {group}.");
                    continue;
                }

                var rowContext = CreateExecutionContext(request, allElementsOnRow.First(), offset);
                if (rowContext == null)
                {
                    _perfLogger.Error?.Write($"Unable to create row context on row {row}. {group}.");
                    // Returning here still runs the outer finally, so EndTableExecutionAsync is
                    // called.
                    return new ExecuteGroupResult(executionResults);
                }

                try
                {
                    // This call sits inside the try block, so EndRowExecutionAsync in the finally
                    // runs even when the row could not be started.
                    var rowStarted = await _tableExecutor.BeginRowExecutionAsync(rowContext, token);
                    if (!rowStarted)
                    {
                        _perfLogger.Info?.Write($"Unable to add row for table on row {row}. {group}.");
                        return new ExecuteGroupResult(executionResults);
                    }

                    foreach (var tableElement in group.Elements)
                    {
                        token.ThrowIfCancellationRequested();
                        await request.Callback.WaitForPauseAsync();
                        // Group columns with no element on this row are skipped. Every other cell
                        // is executed in the column order of the group.
                        var matchingElement = allElementsOnRow.FirstOrDefault(e => e.TargetIdentifier == tableElement.TargetIdentifier);
                        if (matchingElement == null)
                        {
                            continue;
                        }

                        var tableCellContext = CreateExecutionContext(request, matchingElement, offset);
                        if (tableCellContext == null)
                        {
                            _perfLogger.Error?.Write($"Unable to create element context on row {row}. {group}.");
                            return new ExecuteGroupResult(executionResults);
                        }

                        // The cell element is resolved relative to the row context and the row
                        // index. A null result skips only this cell.
                        var tableCellElement = await _tableExecutor.GetTableCellElementAsync(tableCellContext, rowContext, row, token);
                        token.ThrowIfCancellationRequested();
                        if (tableCellElement == null)
                        {
                            _perfLogger.Info?.Write($"Unable to find element {matchingElement.TargetElement.GetIdentifier()} for table on row {row}. {group}.");
                            continue;
                        }

                        var fieldResult = await ExecuteFieldAsync(request, tableCellElement, offset, cache, token);
                        executionResults.Add(fieldResult);
                    }
                }
                finally
                {
                    // A failed row end is only logged. Processing continues with the next row.
                    var endRowResult = await _tableExecutor.EndRowExecutionAsync(rowContext, token);
                    if (!endRowResult)
                    {
                        _perfLogger.Info?.Write($"Unable to save row for table on row {row}. {group}.");
                    }
                }
            }
        }
        finally
        {
            // Runs whenever BeginTableExecutionAsync was reached, including when it throws, so the
            // table executor always gets a matching end call.
            await _tableExecutor.EndTableExecutionAsync(tableContext, token);
        }

        return new ExecuteGroupResult(executionResults);
    }

    /// <summary>
    /// Records the keys of the current target schema, extracts the destination again and asks the
    /// callback to match the source schema against the new fields. It returns null when the target
    /// is not a browser, the refresh fails, no new plain elements remain, no callback is set, or
    /// the match has no mappings. The look-for-dynamic-fields notification is switched off in the
    /// finally block on every path.
    /// </summary>
    private async Task<SchemaMatching> GetDynamicSchemaMatching(ExecuteSchemaRequest request, List<string> extractedDestinationKeys, CancellationToken token)
    {
        try
        {
            request.Callback?.NotifyLookForDynamicFields(true);
            // Keys accumulate across passes without deduplication. Later filters only test whether
            // a key is present, so repeated keys have no effect.
            extractedDestinationKeys.AddRange(GetExtractedDestinationSchemaKeys(request));

            var updatedDestinationSchema = await GetUpdatedDestinationSchemaAsync(request, extractedDestinationKeys, token);
            if (updatedDestinationSchema == null || !updatedDestinationSchema.PlainElements.Any())
            {
                return null;
            }

            SchemaMatching newSchemaMatching = null;
            if (request.Callback != null)
            {
                // Matching is done only through the callback. Without a callback, the result stays
                // null and the dynamic pass ends.
                newSchemaMatching = await request.Callback.MatchAsync(request.SchemaMatching.SourceSchema, updatedDestinationSchema, token);
            }

            return newSchemaMatching is null || !newSchemaMatching.Mappings.Any() ? null : newSchemaMatching;
        }
        finally
        {
            request.Callback?.NotifyLookForDynamicFields(false);
        }
    }

    /// <summary>
    /// The target node must be valid for every application. For browsers it must also be visible
    /// inside the application content, otherwise InvalidNodeException is thrown.
    /// </summary>
    private async Task ValidateTargetNode(IExecutionContext context, CancellationToken token)
    {
        if (!_driverService.IsValid(context.TargetNode))
        {
            throw new InvalidNodeException();
        }

        if (!context.IsBrowser)
        {
            return;
        }

        var isVisibleInViewport = await _executionInteractionService.IsElementVisibleInAppContentAsync(context.TargetNode);
        if (!isVisibleInViewport)
        {
            throw new InvalidNodeException();
        }
    }

    /// <summary>
    /// Returns null when no target node can be resolved; every caller treats that as a failure to
    /// build a context. An explicit input method option always wins. Otherwise the debugger API is
    /// chosen when the request supports it and the element has a live node; in any other case the
    /// enum's default value is used.
    /// </summary>
    private ExecutionContext CreateExecutionContext(ExecuteSchemaRequest request, SchemaMatchingElement matchingElement, Point imageAreaOffset)
    {
        var targetNode = GetTargetNode(request.TargetApp, imageAreaOffset, matchingElement);
        if (targetNode == null)
        {
            return null;
        }

        _perfLogger.Info?.Write("Got target node");
        var labelNode = GetLabelNode(matchingElement);
        _perfLogger.Info?.Write("Got label node");
        var inputMethod = default(InputMethod);
        if (request.Options?.InputMethod != null)
        {
            inputMethod = request.Options.InputMethod.Value.ToInputMethod();
        }
        else if (request.IsDebuggerSupported && matchingElement.TargetElement.TryGetRawUiNodeElement(out var rawUiNodeElement) && rawUiNodeElement?.Node != null)
        {
            inputMethod = InputMethod.DEBUGGER_API;
        }

        // Escaping depends on the chosen input method, so it runs only after the method is
        // settled. The matching element is replaced only when escaping changes the value.
        matchingElement = EscapeSourceValueIfNeeded(matchingElement, inputMethod);

        return new ExecutionContext
        {
            TargetApp = request.TargetApp,
            BrowserType = request.BrowserType,
            InputMethod = inputMethod,
            TargetNode = targetNode,
            LabelNode = labelNode,
            Matching = matchingElement,
            Options = request.Options,
            Callback = request.Callback,
            ServiceResolver = _serviceResolver,
            SchemaMatching = request.SchemaMatching,
            DebuggerScope = request.DebuggerScope
        };
    }

    /// <summary>
    /// Validates the node, updates table cells when needed and runs the field executor, passing any
    /// cached trace as options. After a successful browser execution of a non-table field, it
    /// creates or updates the cache entry with the new trace and typed bag.
    /// </summary>
    private async Task<ExecutionResult> TryExecuteFieldAsync(ExecutionContext context, ExecutionCacheContainer cache, ExecutionCacheEntry cacheEntry, CancellationToken token)
    {
        try
        {
            await ValidateTargetNode(context, token);

            var field = context.Matching;
            if (field.TargetElement.IsPartOfTable())
            {
                _perfLogger.Info?.Write("Running UpdateTableCellElementIfNeededAsync for table cell element.");
                await _tableExecutor.UpdateTableCellElementIfNeededAsync(context, token);
                token.ThrowIfCancellationRequested();
            }

            var result = await _executor.ExecuteAsync(context, new ExecutionOptions
            {
                Trace = cacheEntry?.Trace?.ToList()
            }, token);
            // Table cells are never cached. A null cache, as for non-browsers, also prevents
            // caching even when ShouldCache returns true.
            if (!field.TargetElement.IsPartOfTable() && ShouldCache(context, result, cacheEntry) && cache != null)
            {
                _perfLogger.Info?.Write($"Caching execution for Type: {field.TargetElement.RawElement.ElementType}, AppIdentifier: {cache.Identifier}, Identifier: {field.TargetIdentifier}.");
                // Tells telemetry whether an existing entry was replaced or a new one was added.
                var isOverwrite = cacheEntry != null;
                if (cacheEntry == null)
                {
                    cacheEntry = new ExecutionCacheEntry(field.TargetIdentifier, field.TargetElement.RawElement.ElementType);
                    cache.Add(cacheEntry);
                }

                cacheEntry.Trace = result.Trace;
                cacheEntry.TypedBag.CopyFrom(context.TypedBag);
                // Telemetry is sent without awaiting, so the field result is returned without
                // waiting for it.
                _telemetryService.SendExecutionCacheAsync(cache.Identifier, cacheEntry, isOverwrite).DoNotAwait();
            }

            return result;
        }
        catch (UiAutomationException e) when (e.ComExceptionErrorCode == 0x800402E3u && context.InputMethod != InputMethod.ACTIONS)
        {
            context.InputMethod = InputMethod.ACTIONS;
            return await TryExecuteFieldAsync(context, cache, cacheEntry, token);
        }
    }

    /// <summary>
    /// Wraps every field execution so that data collection and validation run for all results,
    /// including skipped, missing and unknown ones.
    /// </summary>
    private async Task<ExecutionResult> ExecuteFieldAsync(ExecuteSchemaRequest request, SchemaMatchingElement field, Point offset, ExecutionCacheContainer cache, CancellationToken token)
    {
        var result = await DoExecuteFieldAsync(request, field, offset, cache, token);
        // A null state is replaced by Unknown only for data collection. The result returned to the
        // caller keeps its own state.
        var fieldResult = result.State ?? FieldExecutionResult.Unknown();
        _executionDataCollection.SendFieldExecutionDataCollection(request.ExecutionId, fieldResult, request.TargetApp).DoNotAwait();
        _validationService.Validate(result, request.ValidationOptions);

        return result;
    }

    /// <summary>
    /// Reads the element's live value first. The field is skipped when it already holds the source
    /// value or cannot be edited. FrameworkExecutionException yields an Unknown result, while
    /// UiAutomationException is rethrown so the group loop can start recovery.
    /// </summary>
    private async Task<ExecutionResult> DoExecuteFieldAsync(ExecuteSchemaRequest request, SchemaMatchingElement field, Point offset, ExecutionCacheContainer cache, CancellationToken token)
    {
        try
        {
            var liveElementValue = await TryGetLiveElementValue(request, field.TargetElement, token);
            if (liveElementValue.IsValid)
            {
                // The target value is replaced by what is currently on screen, so the comparison
                // below uses live data instead of the extracted value.
                field = UpdateTargetValueIfNeeded(field, liveElementValue.Value);
                // Input elements compare without regard to case, so "abc" against "ABC" counts as
                // the same value and is skipped. All other element types compare exactly.
                var comparisonType = field.TargetElement.GetRawUiNodeElement()?.ElementType == UIElementType.Input
                    ? StringComparison.OrdinalIgnoreCase
                    : StringComparison.Ordinal;
                var sameValue = field.SourceElement.Value.Equals(field.TargetElement.Value, comparisonType);
                if (sameValue || !CanExecute(field.TargetElement, liveElementValue))
                {
                    if (sameValue)
                        _perfLogger.Info?.Write("Execute skipped, same value found. Source=" + field.SourceIdentifier + " to Target=" + field.TargetIdentifier);
                    else
                        _perfLogger.Info?.Write("Execute skipped, cannot execute Target=" + field.TargetIdentifier);

                    // A same-value skip is reported as successful. A cannot-execute skip returns
                    // the same shape but with IsSuccessful false.
                    return new ExecutionResult
                    {
                        State = new FieldExecutionResult
                        {
                            SourceRawValue = field.SourceElement.RawValue,
                            SourceValue = field.SourceElement.Value,
                            InitialTargetValue = liveElementValue.Value,
                            SemanticTargetValue = liveElementValue.Value,
                            TargetValue = liveElementValue
                        },
                        IsSuccessful = sameValue,
                        TargetIdentifier = field.TargetIdentifier
                    };
                }
            }

            var rawElement = field.TargetElement.RawElement;
            // Without a raw element there is nothing to target, so the field is reported as
            // missing without building a context.
            if (rawElement == null)
            {
                return new ExecutionResult
                {
                    State = FieldExecutionResult.FieldMissing()
                };
            }

            _perfLogger.Info?.Write("Execute Source=" + field.SourceIdentifier + " to Target=" + field.TargetIdentifier);
            var context = CreateExecutionContext(request, field, offset);
            if (context == null)
            {
                _perfLogger.Error?.Write("Execute stop. Context is null.");
                return new ExecutionResult
                {
                    State = FieldExecutionResult.Unknown()
                };
            }

            _perfLogger.Info?.Write($"Execute {rawElement.ElementType}");
            // In debug mode, the target node is highlighted before any input is sent.
            if (_configService.IsDebugModeEnabled)
            {
                await _activityActionService.ExecuteAsync(ActivityActionHelpers.GetHighlightData(context.TargetNode));
            }

            // Cache entries are keyed by target identifier and element type. A hit pre-fills the
            // context's typed bag and supplies the trace used in TryExecuteFieldAsync.
            var cacheEntry = cache?.GetEntry(context.Matching.TargetIdentifier, rawElement.ElementType);
            if (cacheEntry != null)
            {
                _perfLogger.Info?.Write($"Populating context from cache for Type: {rawElement.ElementType}, AppIdentifier: {cache.Identifier}, Identifier: {field.TargetIdentifier}.");
                context.TypedBag.CopyFrom(cacheEntry.TypedBag);
            }

            var executionResult = await TryExecuteFieldAsync(context, cache, cacheEntry, token);
            return executionResult ?? new ExecutionResult
            {
                State = FieldExecutionResult.Unknown()
            };
        }
        catch (FrameworkExecutionException fee)
        {
            _telemetryService.SendException(fee);
        }
        catch (UiAutomationException e)
        {
            _perfLogger.Info?.Write($"Execute Target={field.TargetIdentifier} failed with exception='{e.Message}'.");
            throw;
        }

        return new ExecutionResult
        {
            State = FieldExecutionResult.Unknown()
        };
    }

    /// <summary>
    /// Returns false only for a disabled field whose framework type is DOMFrameworkType.SAP. Every
    /// other state and framework is allowed.
    /// </summary>
    private bool CanExecute(ISchemaElement targetElement, FieldValueDetails targetFieldValue)
    {
        if (targetFieldValue.FieldState == FieldState.Disabled && targetElement.GetFrameworkType() == DOMFrameworkType.SAP)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Requests the field state together with the value. The recovery cache is passed only when the
    /// target schema's detection data is DOMDetectionData, and is null otherwise.
    /// </summary>
    private Task<FieldValueDetails> TryGetLiveElementValue(ExecuteSchemaRequest schemaRequest, ISchemaElement element, CancellationToken token)
    {
        var request = new DomExtractLiveValueRequest
        {
            Element = element,
            BrowserType = schemaRequest.BrowserType,
            RecoveryCache = (schemaRequest.SchemaMatching.TargetSchema.DetectionData as DOMDetectionData)?.RecoveryCache,
            DebuggerScope = schemaRequest.DebuggerScope,
            ExtractFieldState = true
        };
        return _extractLiveValueService.ExtractAsync(request, token);
    }

    /// <summary>
    /// Null means the failed group was already recovered, and the caller moves on. An empty array
    /// means recovery produced nothing. Otherwise the recovered groups replace the remaining ones,
    /// starting from the failed index or from 0 after browser navigation.
    /// </summary>
    private async Task<SchemaMatchingGroup[]> RecoverSchemaMatchingGroupsAsync(RecoverSchemaMatchingRequest request, CancellationToken token)
    {
        // The caller always passes the index of the group currently in the loop, so this lookup
        // finds an existing group.
        var currentGroup = request.Groups.ElementAtOrDefault(request.FailedGroupIndex);
        if (request.RecoveredGroupCache.Contains(currentGroup.Identifier))
        {
            _perfLogger.Info?.Write($"Group already recovered. Continue execution. {currentGroup}.");
            return null;
        }

        request.RecoveredGroupCache.Add(currentGroup.Identifier);

        var failedGroupIndex = request.FailedGroupIndex;
        if (request.HasBrowserNavigated)
        {
            _perfLogger.Info?.Write($"Detected browser navigation while executing. {currentGroup}. Restarting execution.");
            // After navigation, every group before the failed one is marked as recovered. A
            // failure in those groups after the restart then skips another recovery attempt.
            request.RecoveredGroupCache.UnionWith(request.Groups.Take(request.FailedGroupIndex).Select(g => g.Identifier));
            failedGroupIndex = 0;
        }

        _perfLogger.Info?.Write($"Start group recovery for {currentGroup}.");

        var recoveredGroups = await TryRecoverAsync(request.SchemaRequest, request.Groups.Skip(failedGroupIndex), token);
        if (recoveredGroups.IsNullOrEmpty())
        {
            _perfLogger.Info?.Write($"End recovery. No field recovered. End execution. {currentGroup}.");
            return Array.Empty<SchemaMatchingGroup>();
        }

        _perfLogger.Info?.Write($"End recovery. Recovery successful. Retry execution. {currentGroup}.");
        return recoveredGroups;
    }

    /// <summary>
    /// Runs DOM auto recovery for all elements of the remaining groups and regroups what it
    /// returns. An invalid target application, or any other exception, is sent to telemetry and
    /// yields null; the caller treats null like an empty result. The recovery notification is
    /// switched off in the finally block on every path.
    /// </summary>
    private async Task<SchemaMatchingGroup[]> TryRecoverAsync(ExecuteSchemaRequest request, IEnumerable<SchemaMatchingGroup> remaining, CancellationToken token)
    {
        try
        {
            request.Callback.NotifyRecovery(true);
            var targetApp = request.TargetApp;
            if (!_driverService.IsValid(targetApp))
            {
                throw new Exception(UiPath_UIAutomationNext.DestinationNotAvailableExceptionMessage);
            }

            var recoveryResult = await _autoRecoveryService.RunAutoRecoveryAsync(new DOMAutoRecoveryRequest
            {
                TargetNode = targetApp,
                BrowserType = request.BrowserType,
                RemainingElements = remaining.SelectMany(g => g.Elements).ToList(),
                RecoveryCache = (request.SchemaMatching.TargetSchema.DetectionData as DOMDetectionData)?.RecoveryCache,
                DebuggerScope = request.DebuggerScope
            }, token);
            // Recovered elements are regrouped the same way as the original mappings, including
            // refreshing browser nodes. A null grouping becomes an empty array.
            return (await GetSchemaMatchingGroupsAsync(recoveryResult.OrderByTargetPriority(), request.BrowserType))?.ToArray() ?? Array.Empty<SchemaMatchingGroup>();
        }
        catch (Exception e)
        {
            await _telemetryService.SendExceptionAsync(e);
            return null;
        }
        finally
        {
            request.Callback.NotifyRecovery(false);
        }
    }

    /// <summary>
    /// The identifier combines the application attribute with the URL for browsers. Non-browsers
    /// pass an empty URL.
    /// </summary>
    private string GetApplicationIdentifier(IUiNodeX application, NBrowserType browserType)
    {
        var startingApplication = _driverService.GetAttribute<string>(application, UiNodeAttribute.Application);
        var url = string.Empty;
        if (browserType != NBrowserType.None)
        {
            url = _driverService.GetAttribute<string>(application, UiNodeAttribute.Url);
        }

        return _applicationIdentifierProvider.GetApplicationIdentifier(startingApplication, url, browserType);
    }

    /// <summary>
    /// Returns null when caching is disabled, the identifier is blank or loading fails. The caller
    /// then starts a new empty container.
    /// </summary>
    private async Task<ExecutionCacheContainer> TryLoadExecutionCacheAsync(string identifier)
    {
        try
        {
            if (!_configService.IsExecutionCacheEnabled)
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(identifier))
            {
                return null;
            }

            return await _persistenceService.GetExecutionCacheAsync(identifier);
        }
        catch (Exception e)
        {
            _telemetryService.SendException(e);
            return null;
        }
    }

    /// <summary>
    /// Skips saving when caching is disabled, there is no identifier (which includes a null cache)
    /// or the container has no entries. Each reason is logged as a performance step.
    /// </summary>
    private async Task TrySaveExecutionCacheAsync(ExecutionCacheContainer cache)
    {
        try
        {
            if (!_configService.IsExecutionCacheEnabled)
            {
                _perfLogger.StepStart($"Save execution cache: False. Reason: Execution cache disabled.");
                return;
            }

            if (string.IsNullOrWhiteSpace(cache?.Identifier))
            {
                _perfLogger.StepStart($"Save execution cache: False. Reason: No identifier.");
                return;
            }

            if (!cache.Any())
            {
                _perfLogger.StepStart($"Save execution cache: False. Reason: No cache entry.");
                return;
            }

            _perfLogger.StepStart($"Save execution cache: True.");
            await _persistenceService.SaveExecutionCacheAsync(cache);
        }
        catch (Exception e)
        {
            _telemetryService.SendException(e);
        }
    }

    /// <summary>
    /// A live node on the element is used directly. Otherwise the element's area, shifted by the
    /// image offset, becomes a clipping region on a clone of the target application.
    /// </summary>
    private IUiNodeX GetTargetNode(IUiNodeX targetApp, Point imageAreaOffset, SchemaMatchingElement matchingElement)
    {
        if (!matchingElement.TargetElement.TryGetRawUiNodeElement(out var rawUiNodeElement))
        {
            return null;
        }

        if (rawUiNodeElement.Node != null)
        {
            return rawUiNodeElement.Node;
        }

        var area = rawUiNodeElement.Area;
        // Rectangle is a struct, so only the local copy is shifted. An area at (20,40) with offset
        // (10,30) becomes (30,70) with the same size.
        area.Offset(imageAreaOffset);

        return GetUiNodeX(targetApp, area);
    }

    /// <summary>
    /// The clipping region is set on a clone so the shared target application node keeps no
    /// clipping. A failed clone gives null, which leads to a null context.
    /// </summary>
    private IUiNodeX GetUiNodeX(IUiNodeX targetApp, Rectangle clippingRegion)
    {
        var cloneOfTargetApp = _driverService.Clone(targetApp);
        if (cloneOfTargetApp == null)
        {
            return null;
        }

        _driverService.SetClippingRegion(cloneOfTargetApp, clippingRegion);
        return cloneOfTargetApp;
    }

    /// <summary>
    /// Caching requires caching to be enabled, a browser and a successful result. It then happens
    /// only for a new entry or when the new trace differs element by element from the stored one.
    /// </summary>
    private bool ShouldCache(IExecutionContext context, ExecutionResult result, ExecutionCacheEntry current)
    {
        if (!_configService.IsExecutionCacheEnabled)
        {
            return false;
        }

        if (!context.IsBrowser)
        {
            return false;
        }

        if (!result.IsSuccessful)
        {
            return false;
        }

        if (current == null)
        {
            return true;
        }

        if (!current.Trace.SequenceEqual(result.Trace))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Asks the rows service for the given row, limited to the mappings of this group.
    /// </summary>
    private async Task<SchemaMatchingElement[]> GetRowAsync(int rowNumber, ExecuteSchemaRequest request, SchemaMatchingGroup group, CancellationToken token)
    {
        var rowsRequest = new GetRowRequest(request.SchemaMatching, rowNumber, mappings: group.Elements.ToArray());
        return await _schemaMatchingRowsService.GetRowAsync(rowsRequest, token);
    }

    /// <summary>
    /// For browsers, each target's node, context node and form root node are replaced with reliable
    /// nodes. Table elements sharing a table identifier are collected into one group. That group is
    /// added when its first element is seen, and later elements are appended to its list. Elements
    /// A (table T), B (plain) and C (table T) give [T{A,C}, B] before the final priority ordering.
    /// </summary>
    private async Task<IEnumerable<SchemaMatchingGroup>> GetSchemaMatchingGroupsAsync(IEnumerable<SchemaMatchingElement> elements, NBrowserType browserType)
    {
        var tableElementsCache = new Dictionary<string, List<SchemaMatchingElement>>();
        var groups = new List<SchemaMatchingGroup>();

        foreach (var element in elements)
        {
            var targetElement = element.TargetElement;
            if (targetElement.RawElement is RawUiNodeElement targetNodeElement && browserType != NBrowserType.None)
            {
                targetNodeElement.Node = await _driverService.GetReliableNodeAsync(targetNodeElement.Node);
                targetNodeElement.ContextNode = await _driverService.GetReliableNodeAsync(targetNodeElement.ContextNode);
                targetNodeElement.FormRootNode = await _driverService.GetReliableNodeAsync(targetNodeElement.FormRootNode);
            }

            if (targetElement.TryGetTableIdentifier(out var tableIdentifier))
            {
                if (!tableElementsCache.TryGetValue(tableIdentifier, out var elementsByRow))
                {
                    elementsByRow = new List<SchemaMatchingElement>();
                    tableElementsCache[tableIdentifier] = elementsByRow;
                    groups.Add(new SchemaMatchingGroup(tableIdentifier, SchemaMatchingGroupType.Table, elementsByRow));
                }

                elementsByRow.Add(element);
            }
            else
            {
                groups.Add(new SchemaMatchingGroup(element.TargetIdentifier, targetElement.GetSchemaMatchingGroupType(), new[] { element }));
            }
        }

        return groups.OrderByTargetPriority();
    }

    /// <summary>
    /// Browser only. It refreshes the indicated image, extracts the DOM with session history, keeps
    /// only elements not seen before and clones the schema with them. Any exception is logged at
    /// debug level and gives null.
    /// </summary>
    private async Task<Schema> GetUpdatedDestinationSchemaAsync(ExecuteSchemaRequest request, List<string> extractedDestinationKeys, CancellationToken token)
    {
        if (!request.IsBrowser)
        {
            return null;
        }

        try
        {
            var indicateData = request.SchemaMatching.TargetSchema.IndicateElementData;
            if (!await _indicateDataService.RefreshImageAsync(indicateData, token))
            {
                return null;
            }

            var detectionData = request.SchemaMatching.TargetSchema.DetectionData as DOMDetectionData;
            var domRequest = new ExtractDOMRequest
            {
                IndicateData = indicateData,
                RecoveryCache = detectionData?.RecoveryCache,
                PreviousSessionId = detectionData?.SessionId,
                EnableSessionHistory = true,
                DebuggerScope = request.DebuggerScope
            };
            var destinationSchema = await _domExtractorService.GetSchemaAsync(domRequest, token);
            var schemaElements = destinationSchema.PlainElements.Where(e =>
            {
                var rawElement = e.RawElement;
                // Elements already extracted in the previous session are never offered again.
                if (rawElement is DOMRawUiNodeElement { WasExtractedInPreviousSession: true })
                {
                    return false;
                }

                // Elements with anchors are new only when none of their anchor texts was seen in
                // an earlier pass.
                if (rawElement is IRawUiNodeElement rawUiNodeElement && rawUiNodeElement.Anchors.Any())
                {
                    return !extractedDestinationKeys.Intersect(rawUiNodeElement.Anchors.Select(a => a.ContentText)).Any();
                }

                // Elements without anchors are compared by their key.
                return !extractedDestinationKeys.Contains(e.Key);
            }).ToList();
            var updatedSchema = destinationSchema.Clone(schemaElements);
            updatedSchema.IndicateElementData = indicateData;
            return updatedSchema;
        }
        catch (Exception e)
        {
            _perfLogger.Debug?.Write($"Exception='{e.Message}'");
        }

        return null;
    }

    /// <summary>
    /// The source value is parsed with the group's format under the invariant culture. On failure
    /// nothing is yielded. Each component yields a pair only when both a source and a target
    /// element can be built, and every pair gets score 1.0.
    /// </summary>
    private static IEnumerable<SchemaMatchingElement> GetDateTimeSchemaMatchingElements(SchemaMatchingElement element, IDateTimeGroupInfo dateTimeGroupInfo)
    {
        if (!element.SourceElement.TryGetValueAsDatetime(new SemaDateTimeFormatInfo(dateTimeGroupInfo.GetFormat(), CultureInfo.InvariantCulture.DateTimeFormat),
                                                        out var value))
        {
            yield break;
        }

        foreach (DateTimeGroupElement groupElement in dateTimeGroupInfo.Elements)
        {
            if (TryGetSourceElementForDateTimeComponent(element.SourceElement, value, groupElement, out var sourceElement) &&
                TryGetTargetElementForDateTimeComponent(element.TargetElement, groupElement, out var schemaElement))
            {
                yield return new SchemaMatchingElement
                {
                    SourceElement = sourceElement,
                    TargetElement = schemaElement,
                    Score = 1.0
                };
            }
        }
    }

    /// <summary>
    /// Anchored elements contribute all their anchor texts; other elements contribute their key.
    /// This matches the filter in GetUpdatedDestinationSchemaAsync.
    /// </summary>
    private static IEnumerable<string> GetExtractedDestinationSchemaKeys(ExecuteSchemaRequest request)
    {
        foreach (var element in request.SchemaMatching.TargetSchema.PlainElements)
        {
            if (element.TryGetRawUiNodeElement(out var rawUiNodeElement) && rawUiNodeElement.Anchors.Any())
            {
                foreach (var key in rawUiNodeElement.Anchors.Select(a => a.ContentText))
                {
                    yield return key;
                }
            }
            else
            {
                yield return element.Key;
            }
        }
    }

    /// <summary>
    /// Creates a clone keyed "Key (Component)" whose value is the parsed date formatted with the
    /// component's own format; a month of 3 with format "MM" gives "03". A blank component format
    /// skips the component.
    /// </summary>
    private static bool TryGetSourceElementForDateTimeComponent(ISchemaElement element, DateTime value,
                                                                DateTimeGroupElement groupElement, out ISchemaElement sourceElement)
    {
        sourceElement = null;
        var format = groupElement.GetFormat();
        if (string.IsNullOrWhiteSpace(format))
        {
            return false;
        }

        sourceElement = element.Clone($"{element.Key} ({groupElement.Component})", value.ToString(format));
        return true;
    }

    /// <summary>
    /// Builds a target element for the component with the same "Key (Component)" naming. The value
    /// is read only from a DOMRawUiNodeElement and is null otherwise. Label and reading order come
    /// from the parent element, and the method always returns true.
    /// </summary>
    private static bool TryGetTargetElementForDateTimeComponent(ISchemaElement element, DateTimeGroupElement groupElement,
                                                                out ISchemaElement schemaElement)
    {
        string value = null;
        if (groupElement.Element is DOMRawUiNodeElement rawUiNodeElement)
        {
            value = rawUiNodeElement.Value;
        }

        schemaElement = new SchemaElement($"{element.Key} ({groupElement.Component})")
        {
            Value = value,
            Bounds = groupElement.Element.Area,
            RawElement = groupElement.Element,
            RawLabel = element.RawLabel,
            ReadingOrder = element.ReadingOrder
        };
        return true;
    }

    /// <summary>
    /// Returns null when the target has no label or the label is not a raw UI node element.
    /// </summary>
    private static IUiNodeX GetLabelNode(SchemaMatchingElement matchingElement)
    {
        return (matchingElement.TargetElement.RawLabel as IRawUiNodeElement)?.Node;
    }

    /// <summary>
    /// Keeps only mappings that have a target and a non-empty source value.
    /// </summary>
    private static bool CanUseSchemaMatchingElementForPaste(SchemaMatchingElement element)
    {
        if (element.TargetElement == null)
        {
            return false;
        }

        if (element.SourceElement.Value.IsNullOrEmpty())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Escapes special key markers according to the input method and returns a new matching element
    /// only when the value changed.
    /// </summary>
    private static SchemaMatchingElement EscapeSourceValueIfNeeded(SchemaMatchingElement field, InputMethod inputMethod)
    {
        var initialSourceValue = field.SourceElement?.Value;
        var sourceValue = initialSourceValue.EscapeSpecialKeyMarkers(inputMethod);

        return UpdateSourceValueIfNeeded(field, sourceValue);
    }

    /// <summary>
    /// Copy-on-change: the original matching element is never mutated. A new one is built, with a
    /// cloned source holding the new value, only when the string differs.
    /// </summary>
    private static SchemaMatchingElement UpdateSourceValueIfNeeded(SchemaMatchingElement field, string value)
    {
        var initialSourceValue = field.SourceElement?.Value;
        if (value != initialSourceValue)
        {
            return new SchemaMatchingElement
            {
                Score = field.Score,
                SourceElement = field.SourceElement?.Clone(value: value),
                TargetElement = field.TargetElement
            };
        }

        return field;
    }

    /// <summary>
    /// Same copy-on-change rule as for the source value, applied to a clone of the target element.
    /// </summary>
    private static SchemaMatchingElement UpdateTargetValueIfNeeded(SchemaMatchingElement field, string value)
    {
        var initialTargetValue = field.TargetElement?.Value;
        if (value != initialTargetValue)
        {
            return new SchemaMatchingElement
            {
                Score = field.Score,
                SourceElement = field.SourceElement,
                TargetElement = field.TargetElement?.Clone(value: value)
            };
        }

        return field;
    }

    /// <summary>
    /// Wraps the field results produced by one group so the group loop can append them to the run's
    /// results.
    /// </summary>
    private record ExecuteGroupResult(IEnumerable<ExecutionResult> ExecutionResults);
}
