/*
 * Governance contract. It is initialized from an activity context, then asked asynchronously
 * whether analysis, healing, screenshots or a given action are allowed.
 */
using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;
internal interface IA4RRuntimeGovernanceService
{
    void Initialize(IActivityContextWrapper context);

    bool IsInitialized { get; }

    bool IsSupported { get; }

    /// <summary>
    /// Null is a third possible answer beside allowed and refused.
    /// </summary>
    Task<bool?> IsAnalysisAllowed();

    Task<bool?> IsHealingAllowed();

    Task<bool?> IsScreenshotAllowed();

    Task<bool> IsAllowedAsync(IActivityGovernanceData governanceData, CancellationToken token);
}
