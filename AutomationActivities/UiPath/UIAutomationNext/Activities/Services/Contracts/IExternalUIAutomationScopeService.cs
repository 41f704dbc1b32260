/*
 * Service contract resolving application card runtime data from an activity context and a scope
 * argument.
 */
using System.Activities;

using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;
internal interface IExternalUIAutomationScopeService : IService
{
    IApplicationCardRuntimeData GetApplicationCardRuntimeData(IActivityContextWrapper context, InArgument<object> scopeArgument);
}
