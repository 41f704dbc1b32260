/*
 * No-op trigger scope: disposal does nothing and navigation status always reads false.
 */
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class ExecutionTriggersScopeNoImpl : IExecutionTriggerScope
{
    public void Dispose()
    {
    }

    public bool GetAndResetNavigationStatus()
    {
        return false;
    }
}
