using UiPath.Activities.Contracts;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The consumption headers of a robot run: the headers by which the robot's Orchestrator knows the
/// run become default headers of the semantic services' client, so that what the run consumes there
/// is counted to it. A header that the client already sends is kept as it is.
/// </summary>
internal class RuntimeConsumptionHeaderService : IConsumptionHeaderService
{
    private readonly IHttpClientFactory _httpClientFactory;

    public RuntimeConsumptionHeaderService(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    public void Initialize(object context)
    {
        var headers = (context as IActivityContextWrapper)?.GetExtension<IWorkflowRuntime>()?.OrchestratorSettings?.GetHeaders();
        if (headers == null || _httpClientFactory.Get(HttpClientOptions.Semantic) is not IHttpClientDefaultHeaders client)
        {
            return;
        }

        foreach (var header in headers.Where(h => !client.DefaultRequestHeaders.Contains(h.Key)))
        {
            client.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
        }
    }
}
