using System.Threading;
using System.Threading.Tasks;
using UiPath.Activities.RuntimeGovernance;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Checks the activities against the runtime governance rules before they act.
    /// </summary>
    internal interface IRuntimeGovernanceService
    {
        bool IsInitialized { get; }

        bool IsSupported { get; }

        void Initialize(IGovernanceService service);

        void Register(IRuntimeRuleValidator validator);

        Task ValidateAsync(IActivityGovernanceData governanceData, CancellationToken token);
    }
}
