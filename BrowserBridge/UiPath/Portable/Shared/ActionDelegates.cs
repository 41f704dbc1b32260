/*
 * Retry-loop callback that, given a cancellation token, asynchronously returns whether to stop or
 * continue.
 */
namespace UiPath.Portable.Shared;

enum LoopAction
{
    Break,
    Continue
}

delegate Task<LoopAction> RetryLoopActionCb(CancellationToken ct);
