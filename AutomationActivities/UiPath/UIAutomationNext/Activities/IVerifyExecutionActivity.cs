/*
 * Contract for activities that verify their execution. It holds settable verify options, an async
 * execute step that takes a runtime context and data and returns an ExecuteResult, and an async
 * target search.
 */
using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Activities;

internal interface IVerifyExecutionActivity
{
    VerifyExecutionOptions VerifyOptions { get; set; }

    Task<ExecuteResult> ExecuteAsync(IRuntimeContext context, IActivityData data, CancellationToken cancellationToken);

    Task<ISearchResult> SearchAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token);
}
