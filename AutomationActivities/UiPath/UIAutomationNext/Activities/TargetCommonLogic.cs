/*
 * Builds the per-activity runtime context for UI automation activities and then uses it to locate
 * the UI element the activity acts on. GetRuntimeContext reads settings from the activity context,
 * the target and the activity options. It then attaches to an application card, either from the
 * session or from an external scope, or it marks the target as loose, and it picks a fallback
 * input element. GetSearchResultAsync either wraps a supplied input element or resolves
 * application data and runs governance checks, the target search and optional node inference,
 * reporting the start and end of the search to the activity monitor. The focus-based searches use
 * the same context to take the focused node or window and check that it belongs to the attached
 * application.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Core;
using UiPath.Core.Activities;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.Shared.Activities;
using UiPath.Shared.Extensions;

namespace UiPath.UIAutomationNext.Activities;

using IUiElement = UiPath.Core.Activities.IUiElement;

internal class TargetCommonLogic
{
    /// <summary>
    /// Each service is held as a Lazy, so the underlying instance is produced only when a method
    /// first reads its Value.
    /// </summary>
    private readonly Lazy<ITargetFindService> _targetFindService;
    private readonly Lazy<IUiHighlightService> _uiHighlightService;
    private readonly Lazy<IRuntimeLoggerFactory> _runtimeLoggerFactory;
    private readonly Lazy<IDriverService> _driverService;
    private readonly Lazy<IDriverAsyncService> _driverAsyncService;
    private readonly Lazy<IDriverApplicationService> _driverApplicationService;
    private readonly Lazy<ISelectorService> _selectorService;
    private readonly Lazy<IExternalUIAutomationScopeService> _externalScopeService;
    private readonly Lazy<IRuntimeGovernanceService> _runtimeGovernanceService;
    private readonly Lazy<ITargetingMethodsService> _targetingMethodsService;
    private readonly Lazy<IRuntimeActivityMonitorService> _runtimeActivityMonitorService;
    private readonly Lazy<IRuntimeUIAutomationClientService> _runtimeUIAutomationClientService;
    private readonly Lazy<ITargetFindInferNodeService> _targetFindInferNodeService;
    private readonly Lazy<IRuntimeTargetArgumentsResolver> _runtimeTargetArgumentsResolver;

    private readonly Lazy<IOperationContextService> _contextService;

    /// <summary>
    /// Only the Lazy wrappers from the resolver are stored here; the methods below reach each
    /// service through Value.
    /// </summary>
    public TargetCommonLogic(IServiceResolver serviceResolver)
    {
        _targetFindService = serviceResolver.CreateService<ITargetFindService>();
        _uiHighlightService = serviceResolver.CreateService<IUiHighlightService>();
        _runtimeLoggerFactory = serviceResolver.CreateService<IRuntimeLoggerFactory>();
        _driverService = serviceResolver.CreateService<IDriverService>();
        _driverAsyncService = serviceResolver.CreateService<IDriverAsyncService>();
        _driverApplicationService = serviceResolver.CreateService<IDriverApplicationService>();
        _selectorService = serviceResolver.CreateService<ISelectorService>();
        _externalScopeService = serviceResolver.CreateService<IExternalUIAutomationScopeService>();
        _runtimeGovernanceService = serviceResolver.CreateService<IRuntimeGovernanceService>();
        _targetingMethodsService = serviceResolver.CreateService<ITargetingMethodsService>();
        _runtimeActivityMonitorService = serviceResolver.CreateService<IRuntimeActivityMonitorService>();
        _runtimeUIAutomationClientService = serviceResolver.CreateService<IRuntimeUIAutomationClientService>();
        _targetFindInferNodeService = serviceResolver.CreateService<ITargetFindInferNodeService>();
        _runtimeTargetArgumentsResolver = serviceResolver.CreateService<IRuntimeTargetArgumentsResolver>();

        _contextService = serviceResolver.CreateService<IOperationContextService>();
    }

    /// <summary>
    /// Minimizes the attached application only when every condition holds: application data is
    /// present, background mode is on, the main window is currently minimized, input is not Direct,
    /// and the activity is an ITargetBase. The `is not false` test also lets a null Target through,
    /// because `Target?.CanExecuteInBackground()` then yields null, which is not false. A target
    /// that returns true passes as well.
    /// </summary>
    public void ApplyBackgroundMode(IRuntimeContext runtimeContext, CancellationToken token)
    {
        if (runtimeContext.ApplicationRuntimeData is { } data &&
            data.IsBackgroundMode &&
            data.MainWindow.IsMinimized &&
            runtimeContext.InputMethod != InputMethod.Direct &&
            runtimeContext.Activity is ITargetBase targetBase &&
            targetBase.Target?.CanExecuteInBackground() is not false)
        {
            _driverApplicationService.Value.MinimizeApplication(data, token);
        }
    }

    /// <summary>
    /// Order matters here: the activity monitor is initialized and a new operation context scope is
    /// created before any settings or arguments are read. The resulting context is what
    /// GetSearchResultAsync and the focus searches consume.
    /// </summary>
    public IRuntimeContext GetRuntimeContext(IActivityContextWrapper context, IGetRuntimeContextRequest request)
    {
        context.InitActivityMonitorService(_runtimeActivityMonitorService);

        _contextService.Value.CreateScope();

        // The same LoadActivityDefaultSettings flag later decides whether delays, timeout,
        // ContinueOnError and the input element are read from ITargetBase.
        if (request.LoadActivityDefaultSettings)
            context.ApplyPropertySettings(request.Activity);

        var target = request.Target;
        if (target != null)
        {
            // The target gets its property settings first and only then has its arguments resolved
            // through the lazily resolved resolver.
            context.ApplyPropertySettings(target);
            ResolveTargetArguments(target, context);
        }

        // Without a workflow runtime or Studio settings, highlighting and debug mode both default
        // to false.
        var settings = context.GetWorkflowRuntime()?.StudioSettings;
        var targetBase = request.Activity as ITargetBase;

        var runtimeContext = new RuntimeContext
        {
            Activity = request.Activity,
            ActivityType = request.Activity?.GetType().ToSelectionActivityType() ?? default,
            ActivityInstanceId = context.ActivityInstanceId,

            IsHighlightEnabled = settings?.HighlightElements ?? false,
            IsDebugMode = settings?.DebugMode ?? false,
            LogTargetSearch = context.GetSettingOrDefault<RuntimeLogLevel>(PropertySettings.Property.TargetSearchLogLevel),
            LogSearchPerformance = context.GetSettingOrDefault<RuntimeLogLevel>(PropertySettings.Property.TargetSearchPerformanceLogLevel),
            LogSelectorClosestMatches = context.GetSettingOrDefault(PropertySettings.Property.ShowClosestMatchesInSearchError.Key, false),
            WaitPrimaryUntilTimeout = context.GetSettingOrDefault(PropertySettings.Property.WaitPrimaryUntilTimeout.Key, false),
            AskAtRuntime = context.GetSettingOrDefault(PropertySettings.Property.AskAtRuntime),

            Logger = context.CreateRuntimeProxyLogger(_runtimeLoggerFactory),
        };
        // This runs before InputElement is assigned below, so the guid check sees only the value
        // the new RuntimeContext starts with.
        SetTelemetryTargetGuid(runtimeContext, target);

        if (request.LoadActivityDefaultSettings && targetBase is not null)
        {
            runtimeContext.DelayBefore = targetBase.DelayBefore.GetAsMilliseconds(context);
            runtimeContext.DelayAfter = targetBase.DelayAfter.GetAsMilliseconds(context);
            runtimeContext.Timeout = targetBase.Timeout.GetAsMilliseconds(context);
            runtimeContext.ContinueOnError = targetBase.ContinueOnError?.Get(context) ?? false;
            runtimeContext.InputElement = targetBase.InUiElement?.Get(context);
            // IsInputElementProvided records that the argument is bound even if evaluating it gave
            // null. GetSearchResultAsync relies on this to fall back to a backing target DTO or to
            // throw NotInitializedException.
            runtimeContext.IsInputElementProvided = !targetBase.InUiElement.IsEmpty();
        }

        // Options are taken in order of precedence: those passed in the request, then the
        // activity's own options, then ActivityOptionsAttribute.Default.
        var options = request.ActivityOptions;
        if (options is null && targetBase != null)
        {
            options = targetBase.GetActivityOptions();
        }

        options ??= ActivityOptionsAttribute.Default;

        // A scope-aware activity without an InScope reads session data keyed by ScopeIdentifier;
        // with an InScope it attaches through the external scope service. An activity that is not
        // scope-aware is always treated as a loose target.
        if (request.IsScopeAware)
        {
            if (request.InScope.IsEmpty())
            {
                runtimeContext.ApplicationRuntimeData = NApplicationCard.GetSessionData(context, request.ScopeIdentifier);
            }
            else
            {
                // Any failure from the external scope service is traced, and a null result also
                // ends in UiAutomationException, so this branch never leaves
                // ApplicationRuntimeData null.
                try
                {
                    runtimeContext.ApplicationRuntimeData = _externalScopeService.Value
                        .GetApplicationCardRuntimeData(context, request.InScope);
                }
                catch (Exception ex)
                {
                    ex.Trace(TraceEventType.Error);
                    throw new UiAutomationException(
                        string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ApplicationCardCouldNotAttachToExternalScope,
                            request.ScopeIdentifier) + Environment.NewLine + ex.Message);
                }
                finally
                {
                    if (runtimeContext.ApplicationRuntimeData is null)
                        throw new UiAutomationException(
                            string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ApplicationCardCouldNotAttachToExternalScope,
                                request.ScopeIdentifier));
                }
            }

            // Only the session lookup can leave the data null at this point. If the options allow
            // the app card to be optional and a target exists, the context becomes loose, so
            // GetAppCardRuntimeData attaches by the target's own selector at search time.
            if (runtimeContext.ApplicationRuntimeData is null && target != null && options.IsAppCardOptional)
                runtimeContext.IsLooseTarget = true;
        }
        else
        {
            runtimeContext.IsLooseTarget = true;
        }

        if (request.Activity is ITargetWithInputMode mode)
        {
            // The resulting input method is what ApplyBackgroundMode compares against Direct.
            runtimeContext.InputMethod = mode.InteractionMode.ToInputMethod(runtimeContext);
        }

        if (request.Activity is IRecoverableTargetBase healingActivity)
        {
            // The activity's healing behavior is combined with the application data, which may
            // still be null here for loose targets.
            var activityHealingAgentBehavior = healingActivity.HealingAgentBehavior.Get(context);
            runtimeContext.HealingAgentBehavior = activityHealingAgentBehavior
                .ResolveChildHealingAgentBehavior(runtimeContext.ApplicationRuntimeData);
        }

        // VerifyRetry is read only inside a verification context, and only when the activity
        // carries verify options.
        if (runtimeContext.IsVerificationContext)
        {
            if (runtimeContext.Activity is IVerifyExecutionActivity verifyExecutionActivity &&
                verifyExecutionActivity.VerifyOptions is { } verifyOptions)
            {
                runtimeContext.VerifyRetry = verifyOptions.Retry.Get(context);
            }
        }

        // A fallback input element is sought only when there is no target and no input element and
        // the options require a target. It is taken first from the context item and otherwise from
        // the application card's main window node.
        if (target is null && runtimeContext.InputElement is null && options.TargetMode != TargetRequireMode.None)
        {
            runtimeContext.InputElement = GetUiElementFromContext(context);
            if (runtimeContext.InputElement is null)
            {
                if (runtimeContext.ApplicationRuntimeData?.MainWindow?.NodeX is { } nodeX)
                    runtimeContext.InputElement = (IUiElement)UiElement.From(nodeX);
            }
        }

        return runtimeContext;
    }

    /// <summary>
    /// The method takes one of two paths. Without an input node, it resolves the application,
    /// validates governance, runs the target search and reports the search to the activity monitor.
    /// With an input node, it wraps that node directly as the result. Both paths apply the
    /// remaining DelayBefore, then share the not-found, highlight and WaitForReady handling at the
    /// end.
    /// </summary>
    public async Task<ISearchResult> GetSearchResultAsync(IRuntimeContext runtimeContext,
        ITargetAnchorable target, CancellationToken token)
    {
        var runtimeLogger = runtimeContext.Logger;
            // In a verification context, log lines get the VerifyExecution prefix so they can be
            // told apart from the activity's own search.
            if (runtimeLogger is not null && runtimeContext.IsVerificationContext)
                runtimeLogger = new PrefixedLogger(runtimeLogger,
                    $"[{UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.VerifyExecution}] ");

            // CleanSearchSteps adjusts the target's search steps for the activity type, and it is
            // skipped when the type is Unknown.
            if (target != null && runtimeContext.ActivityType != SelectionActivityType.Unknown)
            {
                _targetingMethodsService.Value.CleanSearchSteps(target, runtimeContext.ActivityType);
            }

            var inputElement = runtimeContext.InputElement?.uiNode;

            // A bound InUiElement that produced no node is recovered from the target DTO backing
            // the UiElement when one exists; otherwise the property is reported as not
            // initialized.
            if (target is null && inputElement is null && runtimeContext.IsInputElementProvided)
            {
                if (runtimeContext.InputElement is UiElement { BackingTargetAnchorableDto: { } targetDto })
                {
                    target = targetDto.FromTargetDto();
                }
                else
                {
                    throw new NotInitializedException(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.PropertyInUIElement);
                }
            }

            ISearchResult? searchResult;

            if (inputElement is null)
            {
                var alreadyAttached = _runtimeActivityMonitorService.Value.FindTargetStart(runtimeContext, target);

                //check if delay has been applied in the studio SDK (would have occured after the previous statement)
                var timeout = runtimeContext.DelayBefore - alreadyAttached;
                    // Example: with DelayBefore 300 and a FindTargetStart result of 200, the wait
                    // is 100 ms; a result of 300 or more skips the wait.
                    if (timeout > 0)
                        await Task.Delay(timeout, token);

                // The first non-null selector among scope, full and fuzzy is used. A
                // whitespace-only scope selector still wins the ?? chain and then skips
                // validation.
                var scopeIdentifier = target?.ScopeSelector ?? target?.FullSelector ?? target?.FuzzySelector;
                if (!string.IsNullOrWhiteSpace(scopeIdentifier))
                {
                    await _runtimeGovernanceService.Value.ValidateAsync(new TargetAppGovernanceData
                    {
                        Activity = runtimeContext.Activity,
                        Selector = scopeIdentifier,
                    }, token);
                }

                var appCardData = await GetAppCardRuntimeData(runtimeContext, target, token);
                // When no application can be attached, the method either throws the generic
                // not-found exception or returns null, depending on ThrowErrorIfNotFound.
                if (appCardData is null)
                {
                    if (runtimeContext.ThrowErrorIfNotFound)
                    {
                        var e = GetSearchResultException(null);
                        e.Trace(TraceEventType.Information);
                        throw e;
                    }

                    return null;
                }

                // The ??= keeps existing card data and stores data created for a loose target, so
                // later calls on this context reuse the attached application.
                runtimeContext.ApplicationRuntimeData ??= appCardData;

                if (runtimeContext.ApplicationRuntimeData?.IsBackgroundMode is true)
                {
                    // In background mode the EditContext search step is disabled on the target and
                    // on every anchor.
                    target.GetTargetAndAnchors().ForEach(static t => t.TryDisable(TargetSearchSteps.EditContext));
                }

                var request = new TargetFindRequest
                {
                    Target = target,
                    ApplicationRuntimeData = appCardData,
                    Timeout = runtimeContext.Timeout,
                    LogSearchPerformance = runtimeContext.LogSearchPerformance,
                    LogSelectorClosestMatches = runtimeContext.LogSelectorClosestMatches,
                    IsAnchorSearchRequired = false,

                    EnableMinimizedWindows = runtimeContext.EnableMinimizedWindows,
                    WaitPrimaryUntilTimeout = runtimeContext.WaitPrimaryUntilTimeout,
                    Logger = runtimeLogger,
                    EnforcedCachingMode = runtimeContext.EnforcedCachingMode,
                };

                // This clears whatever page-load timeout TargetFindRequest starts with, unless the
                // context asks to enforce a minimum browser page-load timeout.
                if (!runtimeContext.EnsureBrowserMinPageLoadTimeout)
                    request.BrowserPageLoadTimeout = null;

                if (runtimeContext.LogTargetSearch != RuntimeLogLevel.Off)
                {
                    var activityDisplayName = runtimeContext.Activity?.DisplayName;

                    // For verification, the search log names the verify options' display name when
                    // it is not blank, and otherwise the activity's display name.
                    if (runtimeContext.IsVerificationContext && 
                        runtimeContext.Activity is IVerifyExecutionActivity verifyExecutionActivity)
                    {
                        var verifyOptions = verifyExecutionActivity.VerifyOptions;
                        if (!string.IsNullOrWhiteSpace(verifyOptions?.DisplayName))
                            activityDisplayName = verifyOptions.DisplayName;
                    }

                    runtimeLogger?.Log(request.GetLogMessage(activityDisplayName),
                        runtimeContext.LogTargetSearch);
                }

                searchResult = await _targetFindService.Value.FindAsync(request, token);

                // Node inference is best effort: exceptions are traced and swallowed, so the
                // search result is still returned.
                if (runtimeContext.ActivityType.IsNodeInferSupported())
                {
                    try
                    {
                        await _targetFindInferNodeService.Value.InferNodeAsync(request, runtimeContext, searchResult);
                    }
                    catch (Exception e)
                    {
                        e.Trace(TraceEventType.Error);
                    }
                }

                // A second governance check runs on the node that was actually found, in addition
                // to the selector check made before the search.
                if (searchResult?.Target?.UiNode is { } node)
                {
                    await _runtimeGovernanceService.Value.ValidateAsync(new ActivityData
                    {
                        Activity = runtimeContext.Activity,
                        NodeX = node,
                    }, token);
                }

                if (runtimeContext.LogTargetSearch != RuntimeLogLevel.Off)
                {
                    runtimeLogger?.Log(searchResult.GetLogMessage(target),
                        runtimeContext.LogTargetSearch);
                }

                // The search end is reported with the flag false here; the not-found path below
                // reports again with true before it throws.
                await _runtimeActivityMonitorService.Value.FindTargetEndAsync(
                    runtimeContext.ActivityInstanceId, target, searchResult, false, token);
            }
            else
            {
                // A supplied input node skips the search entirely and becomes the result, with
                // SearchStep None.
                var uiNodeX = new UiNodeX(inputElement);

                var alreadyAttached = _runtimeActivityMonitorService.Value.FindTargetByInputElement(
                    runtimeContext.ActivityInstanceId, uiNodeX);
                var timeout = runtimeContext.DelayBefore - alreadyAttached;
                if (timeout > 0)
                    await Task.Delay(timeout, token);

                searchResult = new SearchResult
                {
                    Target = new SearchTargetResult
                    {
                        Target = target,
                        SearchStep = TargetSearchSteps.None,
                        UiNode = uiNodeX
                    },
                };
            }

            var uiNode = searchResult?.Target?.UiNode;

            // When ThrowErrorIfNotFound is false, a result without a node, or a null result, is
            // returned to the caller as is.
            if (uiNode is null && runtimeContext.ThrowErrorIfNotFound)
            {
                await _runtimeActivityMonitorService.Value.FindTargetEndAsync(
                    runtimeContext.ActivityInstanceId, target, searchResult, true, token);

                throw GetSearchResultException(searchResult);
            }

            if (uiNode is not null && runtimeContext.IsHighlightEnabled)
            {
                await HighlightAsync(searchResult, runtimeContext, token);
            }

            // The target's WaitForReady setting is pushed to the driver for the found node, so
            // later interactions use it.
            if (uiNode is not null && target is not null)
                _driverService.Value.SetWaitForReady(uiNode, target.WaitForReady);

            return searchResult;
    }

    public void ResolveTargetArguments(IArgumentTarget target, IActivityContextWrapper context)
    {
        _runtimeTargetArgumentsResolver.Value?.ResolveArguments(target, context);
    }

    public Task<IUiNodeX?> SearchFocusedNodeAsync(IRuntimeContext runtimeContext, CancellationToken token)
    {
        return SearchNodeByFocusAsync(runtimeContext, true, token);
    }

    public Task<IUiNodeX?> SearchFocusedWindowAsync(IRuntimeContext runtimeContext, CancellationToken token)
    {
        return SearchNodeByFocusAsync(runtimeContext, false, token);
    }

    /// <summary>
    /// The work runs on a pool thread, and Thread.Sleep blocks that thread for DelayBefore. Passing
    /// useNode true reads the focused node, while false reads the focused window.
    /// </summary>
    private Task<IUiNodeX?> SearchNodeByFocusAsync(IRuntimeContext runtimeContext, bool useNode, CancellationToken token)
    {
        return Task.Run(async () =>
        {
            if (runtimeContext.DelayBefore > 0)
                Thread.Sleep(runtimeContext.DelayBefore);

            var focusedNode = useNode ? _driverService.Value.GetFocusedNode() : _driverService.Value.GetFocusedWindow();
            // With the AppCard strategy a null focus does not fail here. IsSameParentAsync returns
            // false for null, so the node is then replaced by the card's main window.
            if (focusedNode is null && runtimeContext.FocusNodeStrategy != FocusNodeStrategy.AppCard)
            {
                if (runtimeContext.ThrowErrorIfNotFound)
                {
                    throw new UiAutomationException(UiPath.UIAutomationNext.Properties
                        .UiPath_UIAutomationNext.ExceptionNoFocusedElement);
                }

                return null;
            }

            // A focused node outside the attached application throws unless the AppCard strategy
            // allows falling back to the card's main window.
            if (!(await IsSameParentAsync(runtimeContext, focusedNode, token)))
            {
                if (runtimeContext.FocusNodeStrategy != FocusNodeStrategy.AppCard)
                {
                    throw new WrongTargetApplicationException();
                }
                focusedNode = runtimeContext.ApplicationRuntimeData!.MainWindow.NodeX;
            }

            if (focusedNode is not null)
            {
                // Governance is validated against the node that will actually be returned.
                await _runtimeGovernanceService.Value.ValidateAsync(new ActivityData
                {
                    Activity = runtimeContext.Activity,
                    NodeX = focusedNode,
                }, token);
            }

            if (runtimeContext.IsHighlightEnabled)
            {
                var nodes = new[] { focusedNode };

                await _uiHighlightService.Value.HighlightAsync(nodes, token);
            }

            return focusedNode;
        }, token);

    }

    /// <summary>
    /// New card data is built only for a loose target with no existing data. Otherwise the existing
    /// data is returned unchanged, and it may be null.
    /// </summary>
    private async Task<IApplicationCardRuntimeData?> GetAppCardRuntimeData(IRuntimeContext runtimeContext,
        ITargetAnchorable target, CancellationToken token)
    {
        if (runtimeContext.IsLooseTarget &&
            runtimeContext.ApplicationRuntimeData is null)
        {
            // The target is converted to a Modern-mode target application using the context
            // timeout, then activated. A null node from activation makes the caller treat the
            // application as not found.
            var targetApp = target.ToRuntimeTargetApp(_selectorService.Value, NAppAttachMode.Modern, runtimeContext.Timeout);

            var uiNode = await _driverApplicationService.Value.ActivateApplicationAsync(targetApp, token);

            if (uiNode is null)
            {
                return null;
            }

            // The synthesized card never closes the application and disables fuzzy title matching.
            // IsBrowserTab is true for any browser type other than None, and AttributeApp is read
            // from the activated node.
            return new ApplicationCardRuntimeData
            {
                AttachMode = NAppAttachMode.Modern,
                TargetApplication = targetApp,
                MainWindow = new AttachedWindow
                {
                    NodeX = uiNode,
                    IsBrowserTab = targetApp.BrowserType != NBrowserType.None
                },
                IsCloseEnabled = false,
                AttributeApp = _driverService.Value.GetAttribute<string>(uiNode, UiNodeAttribute.Application),
                EnableFuzzyTitle = false,
            };
        }

        return runtimeContext.ApplicationRuntimeData;
    }

    /// <summary>
    /// Checks whether the focused node belongs to the card's application, and the test depends on
    /// the attach mode. The card data is assumed non-null.
    /// </summary>
    private async Task<bool> IsSameParentAsync(IRuntimeContext runtimeContext, IUiNodeX? focusedNode, CancellationToken token)
    {
        if (focusedNode is null) return false;

        var cardDate = runtimeContext.ApplicationRuntimeData!;
        if (cardDate.AttachMode == NAppAttachMode.Modern)
        {
            // Modern mode compares the top-level parents of the card's main window and the focused
            // node.
            return _driverService.Value.TopParentEquals(cardDate.MainWindow?.NodeX, focusedNode);
        }

        if (cardDate.AttachMode == NAppAttachMode.Desktop)
        {
            // Desktop mode accepts the node when its process id matches any attachable window, and
            // a null or empty window list means no match.
            var windows = (await cardDate.ApplicationWindowCache.GetAttachableWindows(
                options: runtimeContext.GetWindowSearchOptions(),
                token: token
            ))?.ToArray();

            if (windows is not { Length: > 0 })
                return false;

            var focusedProcessId = _driverService.Value.GetProcessId(focusedNode);
            return windows.Any(w => w.ProcessId == focusedProcessId);
        }

        if (cardDate.AttachMode == NAppAttachMode.Browser)
        {
            // Browser mode compares selectors and asks the selector service whether they share a
            // parent.
            var focusedSelector = _driverService.Value.GetSelectorSafe(focusedNode);
            var appCardSelector = _driverService.Value.GetSelectorSafe(cardDate.MainWindow!.NodeX);

            return _selectorService.Value.IsSameParent(appCardSelector, focusedSelector);
        }

        // Any other attach mode is treated as a different application.
        return false;
    }

    private async Task HighlightAsync(ISearchResult searchResult, IRuntimeContext runtimeContext, CancellationToken token)
    {
        if (!runtimeContext.IsHighlightEnabled)
            return;

        // The highlight covers the target node plus every anchor node that is not null.
        var parts = new List<IUiNodeX>() { searchResult.Target.UiNode };
        if (searchResult.Anchors is not null)
            parts.AddRange(searchResult.Anchors.Select(a => a.UiNode).Where(n => n != null)!);

        await _uiHighlightService.Value.HighlightAsync(parts, token);
    }


    /// <summary>
    /// The context item is returned directly when it is an IUiElement and is converted when it is a
    /// Browser. Any other type gives null.
    /// </summary>
    private static IUiElement? GetUiElementFromContext(IActivityContextWrapper context)
    {
        var input = context.GetContextItem(true);

        if (input is null)
        {
            return null;
        }

        if (input is IUiElement uiElement)
        {
            return uiElement;
        }

        if (input is Browser browser)
        {
            return (UiElement)browser;
        }

        return null;
    }

    /// <summary>
    /// The exception is chosen in this order: an error-level search message becomes a
    /// RuntimeFindException naming the search step; a target that was found but not visible gets
    /// its dedicated message; more than one match means the target is ambiguous. Everything else,
    /// including a null result, is a plain NodeNotFoundException. Example: three matches and no
    /// error message give NodeAmbiguousException.
    /// </summary>
    internal static Exception GetSearchResultException(ISearchResult? searchResult)
    {
        if (searchResult?.Message is { Type: SearchMessageLevel.Error } message)
        {
            return new RuntimeFindException(string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.RuntimeFindException, message.SearchStep.GetDisplayName(), message.Message));
        }

        // Throw a special exception to differentiate node not found from node found but not visible.
        if (searchResult is { IsTargetFoundButNotVisible: true })
            return new NodeNotFoundException(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.TargetFoundButNotVisibleException);

        if (searchResult is not { AllMatches.Count: > 1 })
            return new NodeNotFoundException();

        return new NodeAmbiguousException();
    }

    /// <summary>
    /// nameof(target.Guid) yields the key "Guid".
    /// </summary>
    private static void SetTelemetryTargetGuid(IRuntimeContext runtimeContext, ITarget? target)
    {
        if (runtimeContext.InputElement is null && target is not null)
            SetTelemetryData(runtimeContext, nameof(target.Guid), target.Guid.ToString());
    }

    /// <summary>
    /// Nothing is recorded when the activity has no telemetry operation.
    /// </summary>
    private static void SetTelemetryData(IRuntimeContext runtimeContext, string key, string value)
        => (runtimeContext.Activity as IWithTelemetryOperation)?.GetTelemetryOperation()?.SetCustomDataKey(key, value);

}
