/*
 * Disposable context that a verify strategy works with. It bundles the activity, its data, and the
 * runtime and verify contexts; the cache is the only settable member.
 */
using System;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;

internal interface IVerifyExecutionStrategyContext : IDisposable
{
    IVerifyExecutionActivity Activity { get; }

    IActivityData Data { get; }

    IRuntimeContext RuntimeContext { get; }

    IVerifyExecutionRuntimeContext VerifyContext { get; }

    IVerifyExecutionCache Cache { get; set; }
}
