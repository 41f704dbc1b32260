using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISemanticService
{
    /// <summary>
    /// Label and dialog button lookups share one request type and both return a string.
    /// </summary>
    Task<string> GetMatchingLabelAsync(SemanticServiceRequest request, CancellationToken token);
    Task<string> GetMatchingDialogButtonAsync(SemanticServiceRequest request, CancellationToken token);
    /// <summary>
    /// Takes the full element set and a candidate subset together with the text to match, and
    /// returns one element.
    /// </summary>
    Task<ISemanticElement> GetMatchingElementAsync(IReadOnlyCollection<ISemanticElement> elements, IReadOnlyCollection<ISemanticElement> candidates, string toMatch, CancellationToken token);
}
