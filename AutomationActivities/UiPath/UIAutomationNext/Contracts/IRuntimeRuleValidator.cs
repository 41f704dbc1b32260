using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Activities.RuntimeGovernance;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Checks the activities against one runtime governance rule, once the rule is loaded.
    /// </summary>
    internal interface IRuntimeRuleValidator
    {
        string RuleId { get; }

        IRule Rule { get; }

        bool IsEnabled { get; }

        void Initialize(IRule rule);

        Task<IEnumerable<RuleValidationMessage>> ValidateAsync(IActivityGovernanceData governanceData, CancellationToken token);
    }
}
