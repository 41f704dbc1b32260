/*
 * Declares a factory that creates a disposable trigger scope per ExecuteSchemaRequest, each
 * reading and resetting a navigation status in one call.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExecutionTriggerScope : IDisposable
{
    bool GetAndResetNavigationStatus();
}

internal interface IExecutionTriggersScopeFactory
{
    IExecutionTriggerScope Create(ExecuteSchemaRequest request);
}
