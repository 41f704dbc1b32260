/*
 * Gates healing activities on runtime governance rules obtained from the activity context.
 * Initialize takes the healing-agent governance service and a runtime logger from the first
 * non-null context. Register collects validators. IsAllowedAsync loads each rule on first use,
 * then runs the enabled validators in order and rejects on the first one that reports a message,
 * logging it. Without a governance service, the allow-queries return null and IsAllowedAsync
 * returns true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Activities.RuntimeGovernance;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class A4RRuntimeGovernanceService : IA4RRuntimeGovernanceService
{
    private const string HealingAgentScreenshotKey = "healing-agent-allow-screenshot-collection";
    private readonly List<IRuntimeRuleValidator> _validators;
    private readonly IRuntimeLoggerFactory _loggerFactory;
    private IHealingAgentGovernanceService _healingAgentGovernanceService;
    private ILogger? _runtimeLogger;
    /// <summary>
    /// Set when the rule-loading loop ends, including when it stops early on cancellation. Nothing
    /// in this class clears it, so later calls skip rule loading.
    /// </summary>
    private bool _rulesAreCached;

    public A4RRuntimeGovernanceService(IRuntimeLoggerFactory runtimeLoggerFactory)
    {
        _validators = new List<IRuntimeRuleValidator>();
        _loggerFactory = runtimeLoggerFactory;
    }

    public bool IsInitialized  { get; private set; }

    /// <summary>
    /// True only after Initialize obtained a non-null governance service from the context.
    /// </summary>
    public bool IsSupported => _healingAgentGovernanceService is not null;

    /// <inheritdoc />
    public async Task<bool?> IsAnalysisAllowed() =>
        _healingAgentGovernanceService is not null
            ? await _healingAgentGovernanceService.IsRecommendationAllowedAsync()
            : null;

    /// <inheritdoc />
    public async Task<bool?> IsHealingAllowed() =>
        _healingAgentGovernanceService is not null
            ? await _healingAgentGovernanceService.IsSelfHealAllowedAsync()
            : null;

    /// <summary>
    /// Yields null when unsupported; otherwise whatever nullable bool the governance service stores
    /// under the screenshot setting key.
    /// </summary>
    public async Task<bool?> IsScreenshotAllowed() =>
        _healingAgentGovernanceService is not null
            ? await _healingAgentGovernanceService.GetSettingAsync<bool?>(HealingAgentScreenshotKey)
            : null;
    
    /// <summary>
    /// Calls are ignored once initialization has succeeded or when the context is null. A null
    /// context leaves the service uninitialized, so a later call with a real context still works.
    /// </summary>
    public void Initialize(IActivityContextWrapper context)
    {
        if (IsInitialized || context is null)
        {
            return;
        }

        _healingAgentGovernanceService = context.GetHealingAgentGovernanceService();
        _runtimeLogger = _loggerFactory.CreateRuntimeProxyLogger(context);
        IsInitialized = true;
    }

    public void Register(IRuntimeRuleValidator validator)
    {
        _validators.Add(validator);
    }

    /// <summary>
    /// Check if the service is able to run healing.
    /// </summary>
    /// <param name="governanceData">The governance data.</param>
    /// <param name="token">The cancellation token.</param>
    /// <returns>True if can execute, False otherwise.</returns>
    public async Task<bool> IsAllowedAsync(
        IActivityGovernanceData governanceData,
        CancellationToken token)
    {
        // Fast path: unsupported means allowed. Once rules are cached and no validator is enabled,
        // the method allows without awaiting anything.
        if (!IsSupported || (_rulesAreCached && !_validators.Any(v => v.IsEnabled)))
        {
            return true;
        }

        // Rules are loaded before the enabled filter below is evaluated.
        await EnsureRulesCacheAsync(token);
        foreach (var validator in _validators.Where(v => v.IsEnabled))
        {
            // Stopping on cancellation falls through to the final return, so a cancelled check
            // reports allowed.
            if (token.IsCancellationRequested)
            {
                break;
            }

            IEnumerable<RuleValidationMessage>? validationResults = await validator.ValidateAsync(governanceData, token);
            // The first validator that returns messages decides the outcome, and the validators
            // after it are not run.
            if (!validationResults.IsNullOrEmpty())
            {
                // NOTE: for now, as we handle one rule at a time,
                // we only expect to receive at most one message back.
                // Returning `First` instead of `FirstOrDefault` is intentional.
                RuleValidationMessage validationMessage = validationResults.First();
                _runtimeLogger?.Log(
                    $"{validationMessage.Message} {Environment.NewLine} {validationMessage.Recommendation}",
                    RuleDefaultActionToTraceLevel(validator.Rule!.DefaultAction));
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Block maps to Error, Warn to Warning, Visible to Information and Ignore to Verbose. Any
    /// other value also maps to Verbose.
    /// </summary>
    private static TraceEventType RuleDefaultActionToTraceLevel(RuleActionType ruleDefaultAction)
    {
        return ruleDefaultAction switch
        {
            RuleActionType.Block => TraceEventType.Error,
            RuleActionType.Warn => TraceEventType.Warning,
            RuleActionType.Visible => TraceEventType.Information,
            RuleActionType.Ignore => TraceEventType.Verbose,
            _ => TraceEventType.Verbose,
        };
    }

    private async Task EnsureRulesCacheAsync(CancellationToken token)
    {
        if (_rulesAreCached || _healingAgentGovernanceService is null)
        {
            return;
        }

        // Validators are grouped by rule id so each rule is fetched once and shared. For example,
        // three validators over two rule ids cause two GetRuleAsync calls.
        foreach (IGrouping<string, IRuntimeRuleValidator> group in _validators.GroupBy(v => v.RuleId))
        {
            if (token.IsCancellationRequested)
            {
                break;
            }

            IRule? rule = await _healingAgentGovernanceService.GetRuleAsync(group.Key);
            // When no rule is found for an id, that group's validators stay uninitialized.
            if (rule != null)
            {
                group.ForEach(g => g.Initialize(rule));
            }
        }

        _rulesAreCached = true;
    }
}
