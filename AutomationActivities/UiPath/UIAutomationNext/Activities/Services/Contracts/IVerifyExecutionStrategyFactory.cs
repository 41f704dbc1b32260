/*
 * Service contract picking a verify-execution strategy either from an explicit verify mode or
 * automatically for a given verify-execution activity.
 */
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal interface IVerifyExecutionStrategyFactory : IService
{
    IVerifyExecutionStrategy GetVerifyExecutionStrategy(NVerifyMode mode);
    
    IVerifyExecutionStrategy GetAutoVerifyExecutionStrategy(IVerifyExecutionActivity activity);
}
