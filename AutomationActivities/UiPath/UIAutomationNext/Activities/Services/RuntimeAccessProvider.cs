using System.Threading;
using UiPath.Activities.Api.Base;
using UiPath.Robot.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The robot's access at runtime: the tokens and service addresses of the executor that runs the
/// job. A job run without an executor, or an executor without access, has no token and no address.
/// </summary>
internal class RuntimeAccessProvider : IAccessProvider
{
    private readonly IExecutorRuntime _executorRuntime;

    public RuntimeAccessProvider(IExecutorRuntime executorRuntime)
    {
        _executorRuntime = executorRuntime;
    }

    public Task<string> GetAccessToken(string scopes, bool refresh, CancellationToken cancellationToken)
        => _executorRuntime?.AccessProvider?.GetAccessToken(scopes, refresh, cancellationToken) ?? Task.FromResult<string>(null);

    public Task<string> GetResourceUrl(string scope)
        => _executorRuntime?.AccessProvider?.GetResourceUrl(scope) ?? Task.FromResult<string>(null);
}
