using System;
using System.Threading.Tasks;

namespace UiPath.SAP
{
    /// <summary>
    /// The robot's side of the SAP integration: the running job and the endpoint that receives its
    /// indirect-access logs.
    /// </summary>
    public interface ISapIntegrationApiRunTime
    {
        string OrganizationId { get; }
        string TenantKey { get; }
        Guid JobId { get; }
        string ProcessName { get; }
        string ProjectId { get; }
        string ProcessKey { get; }
        string JobInitiatedBy { get; }
        string SapLogEndpointUrl { get; }

        Task<string> GetSapLogAccessToken(bool isRefreshToken);
    }
}
