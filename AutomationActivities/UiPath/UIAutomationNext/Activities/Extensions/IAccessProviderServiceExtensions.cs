/*
 * Initializes an access provider service with a RuntimeAccessProvider built over the executor
 * runtime. A service that is already initialized is left as it is.
 */
using UiPath.Robot.Activities.Api;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Extensions;

internal static class IAccessProviderServiceExtensions
{
    public static void Initialize(this IAccessProviderService service, IExecutorRuntime executorRuntime)
    {
        if (service.IsInitialized)
        {
            return;
        }

        service.Initialize(new RuntimeAccessProvider(executorRuntime));
    }
}
