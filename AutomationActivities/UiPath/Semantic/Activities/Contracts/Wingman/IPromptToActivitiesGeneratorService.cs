/*
 * Two generation calls with the same request and result; the second also takes a service URL
 * string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Semantic.Activities.Contracts.Wingman;

internal interface IPromptToActivitiesGeneratorService
{
    Task<PromptToActivitiesResult> GenerateAsync(PromptToActivitiesRequest request, CancellationToken token);
    Task<PromptToActivitiesResult> GenerateWithCustomServiceAsync(PromptToActivitiesRequest request, string serviceUrl, CancellationToken token);
}
