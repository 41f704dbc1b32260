using System.Threading.Tasks;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Policies;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Reads the governance policies that Studio applies to the project; a policy the host does not
/// report counts as allowed.
/// </summary>
internal class StudioGovernanceService : IStudioGovernanceService
{
    internal const string AllowTeachActivitiesPolicy = "AllowTeachActivities";
    internal const string AllowPreviewActivitiesPolicy = "AllowPreviewActivities";

    private readonly ITaggedLogger _logger;
    private IPoliciesService _policies;

    public StudioGovernanceService(ITaggedLoggerFactory loggerFactory)
    {
        _logger = loggerFactory?.Create<StudioGovernanceService>();
    }

    public bool IsInitialized { get; private set; }

    public void Initialize(object api)
    {
        // Without PoliciesServicev1 there is no policy service, and every policy reads as allowed.
        if (api is IWorkflowDesignApi designApi && designApi.HasFeature("PoliciesServicev1"))
        {
            _policies = designApi.PoliciesService;
        }

        // Set even when no policy service was found.
        IsInitialized = true;
    }

    public Task<bool> IsAutopilotEnabledAsync() => IsAllowedAsync(AllowTeachActivitiesPolicy);

    public Task<bool> ArePreviewActivitiesEnabledAsync() => IsAllowedAsync(AllowPreviewActivitiesPolicy);

    private async Task<bool> IsAllowedAsync(string policyId)
    {
        if (_policies == null)
        {
            return true;
        }

        try
        {
            var value = await _policies.GetPolicyValueAsync(policyId);
            // Only a value that parses as false denies. For example "False" denies, while null,
            // empty or "no" allows.
            return !bool.TryParse(value, out var allowed) || allowed;
        }
        catch (System.Exception e)
        {
            // A failed lookup is logged and then counts as allowed.
            _logger?.Error?.Write(e.ToString());
            return true;
        }
    }
}
