// Stand-in for the host API's access provider: the access token for calls to the robot's Orchestrator services.
using System.Threading;

namespace UiPath.Activities.Api.Base
{
    public interface IAccessProvider
    {
        Task<string> GetAccessToken(string scopes, bool refresh, CancellationToken cancellationToken);

        Task<string> GetResourceUrl(string scope);
    }
}
