/*
 * Contract supplying a custom exception from a verify strategy context.
 */
using System;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;

internal interface IVerifyExecutionExceptionProvider
{
    Exception GetCustomException(IVerifyExecutionStrategyContext context);
}
