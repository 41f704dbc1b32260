using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IUserConsumptionService
{
    Task<UserConsumptionStatistics> GetStatsAsync(CancellationToken token);
    Task<UserConsumptionDisplayStatistics> GetDisplayStatsAsync(CancellationToken token);
    /// <summary>
    /// Unlike ISemanticActivityConsumptionService.ConsumeAsync, this returns a bool rather than a
    /// plain Task.
    /// </summary>
    Task<bool> ConsumeAsync(CancellationToken token);
}
