using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// This service provides scenarios for discovering fields
/// </summary>
internal interface IDiscoverFieldsService
{
    /// <summary>
    /// Returns the discovered field names as strings; the token can cancel a long discovery.
    /// </summary>
    Task<string[]> DiscoverAsync(ITargetApp targetApp, CancellationToken token);
}
