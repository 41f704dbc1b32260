using Newtonsoft.Json;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IValueMatchingService
{
    /// <summary>
    /// Takes the same ValueMatchingRequest type as ITextItemMatchingService.
    /// </summary>
    Task<string> GetAsync(ValueMatchingRequest request, CancellationToken token);
}
