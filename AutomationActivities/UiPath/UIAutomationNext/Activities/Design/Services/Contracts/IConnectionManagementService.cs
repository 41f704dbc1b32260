using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// This service provides scenarios for starting the connection a browser
/// </summary>
internal interface IConnectionManagementService
{
    /// <summary>
    /// Start the connection to a browser
    /// </summary>
    /// <returns>
    /// If successful, the task result will be the ID of the session.
    /// </returns>
    Task<string?> StartAsync(long folderId, string? url = null, string? connectionId = null);
}
