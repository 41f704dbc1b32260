/*
 * Starts sending an exception to telemetry and passes the task to DoNotAwait, so the caller
 * continues without waiting for the send to finish.
 */
using System;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class SemanticTelemetryServiceExtensions
    {
        public static void SendException(this ISemanticTelemetryService service, Exception ex) =>
            service.SendExceptionAsync(ex).DoNotAwait();
    }
}
