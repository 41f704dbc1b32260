using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ITextItemMatchingService
{
    /// <summary>
    /// Uses the same ValueMatchingRequest type as IValueMatchingService.GetAsync.
    /// </summary>
    Task<string> GetSemanticMatchAsync(ValueMatchingRequest request, CancellationToken token);
}
