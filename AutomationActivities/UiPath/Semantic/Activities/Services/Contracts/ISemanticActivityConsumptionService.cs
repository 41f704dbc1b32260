using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISemanticActivityConsumptionService
{
    /// <summary>
    /// The returned string may be null, so callers must handle a missing result.
    /// </summary>
    Task<string?> StartAsync(CancellationToken token);
    Task ConsumeAsync(CancellationToken token);
}
