/*
 * Declares asynchronous, cancellable auto-recovery that returns SchemaMatchingElement results for
 * a DOMAutoRecoveryRequest.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMAutoRecoveryService
{
    Task<SchemaMatchingElement[]> RunAutoRecoveryAsync(
        DOMAutoRecoveryRequest request,
        CancellationToken token);
}
