/*
 * Runs registered rule validators against activity data and reports each finding to a governance
 * service. Initialize attaches the service once, and Register adds validators. The first
 * ValidateAsync loads each distinct rule once and hands it to the validators sharing that rule id.
 * Later calls skip all work when no validator is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Activities.RuntimeGovernance;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services;
internal class RuntimeGovernanceService : IRuntimeGovernanceService
{
    private readonly List<IRuntimeRuleValidator> _validators = new List<IRuntimeRuleValidator>();
    private bool _rulesAreCached;

    private IGovernanceService _governanceService;

    public bool IsInitialized { get; private set; }

    public bool IsSupported => _governanceService != null;

    /// <summary>
    /// Only the first call takes effect. A null service still marks the service initialized but
    /// leaves IsSupported false, so ValidateAsync does nothing.
    /// </summary>
    public void Initialize(IGovernanceService service)
    {
        if (IsInitialized)
        {
            return;
        }

        _governanceService = service;
        IsInitialized = true;
    }

    public void Register(IRuntimeRuleValidator validator) => _validators.Add(validator);

    public async Task ValidateAsync(IActivityGovernanceData governanceData, CancellationToken token)
    {
        // Validation is skipped without a service, or once rules are loaded and no validator is
        // enabled. Before loading, it always proceeds so rules can be fetched.
        if (!IsSupported || (_rulesAreCached && !_validators.Any(v => v.IsEnabled)))
        {
            return;
        }

        await EnsureRulesCacheAsync(token);

        // The activity's display name is preferred, and the info-only governance data is the
        // fallback.
        var displayName = governanceData.Activity?.DisplayName ??
                          ((governanceData as IActivityInfoGovernanceData)?.DisplayName);

        foreach (var validator in _validators.Where(v => v.IsEnabled))
        {
            // Cancellation stops between validators without throwing. Findings already reported
            // stay reported.
            if (token.IsCancellationRequested)
            {
                break;
            }

            var results = await validator.ValidateAsync(governanceData, token);

            foreach (var result in results)
            {
                // Each result becomes its own fault report, tagged with the validator's rule and
                // rule id.
                _governanceService.Faulted(validator.Rule, validator.RuleId, displayName, result.Message,
                    result.Recommendation);
            }
        }
    }

    private async Task EnsureRulesCacheAsync(CancellationToken token)
    {
        if (_rulesAreCached)
        {
            return;
        }

        // Grouping by RuleId means one GetRule call per distinct id, shared by all validators with
        // that id.
        foreach (var group in _validators.GroupBy(v => v.RuleId))
        {
            if (token.IsCancellationRequested)
            {
                break;
            }

            var rule = await _governanceService.GetRule(group.Key);

            // A null rule leaves that group's validators uninitialized.
            if (rule != null)
            {
                group.ForEach(g => g.Initialize(rule));
            }
        }

        // This is set even if the loop stopped on cancellation, so groups not reached are not
        // fetched on later calls.
        _rulesAreCached = true;
    }
}
