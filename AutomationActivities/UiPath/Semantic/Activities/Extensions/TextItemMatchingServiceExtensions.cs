/*
 * Calls the semantic match service, turning a synchronous throw into a null result.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Extensions;

internal static class TextItemMatchingServiceExtensions
{
    public static Task<string?> TryGetSemanticMatchAsync(this ITextItemMatchingService service, ValueMatchingRequest request, CancellationToken token)
    {
        // Only exceptions thrown before the task is returned are caught; a task that faults later
        // is passed back unchanged.
        try
        {
            return service.GetSemanticMatchAsync(request, token);
        }
        catch
        {
            return Task.FromResult<string?>(null);
        }
    }
}
