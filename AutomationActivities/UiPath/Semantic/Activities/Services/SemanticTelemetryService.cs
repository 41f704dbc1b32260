/*
 * Sends telemetry for semantic features on top of the shared base class, using the semantic HTTP
 * client and a fixed component name. It never allows PII, and it sends telemetry only when the
 * current context's consumer equals one fixed value.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal class SemanticTelemetryService : SemanticTelemetryServiceBase
{
    private readonly IOperationContextService _contextService;

    public SemanticTelemetryService(
        IHttpClientFactory clientBuilder,
        IOperationContextService contextService,
        ITaggedLoggerFactory loggerFactory)
        : base(
            "UiPath.ClipboardAI",
            clientBuilder.Get(HttpClientOptions.Semantic),
            loggerFactory)
    {
        _contextService = contextService;
    }
    
    protected override bool CanCollectPII() => false;

    protected override bool CanSendTelemetry()
    {
        // The context is read on every check, so this throws if the context service is not yet
        // initialized; the string comparison is ordinal and case-sensitive.
        return _contextService.GetCurrentContext().Consumer == "Jarvis";
    }
}
