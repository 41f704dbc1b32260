/*
 * Factory contract that builds skeleton injectors either from a driver UI node or from a remote
 * script-execution service.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IUiaSkeletonInjectorFactory
    {
        IUiaSkeletonInjector CreateInjectorForDriver(IUiNodeX uiNode);
        IUiaSkeletonInjector CreateInjectorForRemoteExecutor(IExecuteJsService remoteScriptExecutor);
    }
}
