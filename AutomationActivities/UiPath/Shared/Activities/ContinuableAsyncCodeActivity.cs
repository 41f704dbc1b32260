using System;
using System.Activities;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// A code activity whose work runs asynchronously, off the workflow thread, in the way of
    /// <see cref="ContinuableAsyncNativeActivity"/>, without retries.
    /// </summary>
    public abstract class ContinuableAsyncCodeActivity : AsyncCodeActivity
    {
        public virtual InArgument<bool> ContinueOnError { get; set; }

        protected internal abstract Task<Action<AsyncCodeActivityContext>> ExecuteAsync(AsyncCodeActivityContext context, CancellationToken cancellationToken);

        protected sealed override IAsyncResult BeginExecute(AsyncCodeActivityContext context, AsyncCallback callback, object state)
        {
            var cancellation = new CancellationTokenSource();
            // UserState holds the source so that Cancel and EndExecute, which get only the
            // context, can reach it.
            context.UserState = cancellation;
            // State becomes the task's AsyncState, which the Begin/End pattern hands back to the
            // caller.
            var completion = new TaskCompletionSource<Action<AsyncCodeActivityContext>>(state);
            Task<Action<AsyncCodeActivityContext>> task;
            // A synchronous throw from ExecuteAsync becomes a faulted task, so it takes the same
            // path as an asynchronous failure.
            try
            {
                task = ExecuteAsync(context, cancellation.Token);
            }
            catch (Exception ex)
            {
                task = Task.FromException<Action<AsyncCodeActivityContext>>(ex);
            }

            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    // Passing InnerExceptions keeps the errors flat instead of nesting one
                    // AggregateException in another.
                    completion.TrySetException(t.Exception.InnerExceptions);
                }
                else if (t.IsCanceled)
                {
                    completion.TrySetCanceled();
                }
                else
                {
                    completion.TrySetResult(t.Result);
                }

                // The callback gets the completion task, the same object returned below, so
                // EndExecute can cast the result back.
                callback?.Invoke(completion.Task);
            }, TaskScheduler.Default);
            return completion.Task;
        }

        protected sealed override void EndExecute(AsyncCodeActivityContext context, IAsyncResult result)
        {
            var task = (Task<Action<AsyncCodeActivityContext>>)result;
            (context.UserState as CancellationTokenSource)?.Dispose();
            // A cancel request takes precedence over both a fault and a result, and the action is
            // not run.
            if (context.IsCancellationRequested)
            {
                context.MarkCanceled();
                return;
            }

            if (task.IsFaulted || task.IsCanceled)
            {
                if (ContinueOnError?.Get(context) != true)
                {
                    // Capture keeps the original stack trace. A canceled task carries no
                    // exception, so a new one is thrown.
                    ExceptionDispatchInfo.Capture(task.IsCanceled ? new OperationCanceledException() : task.Exception.InnerException ?? task.Exception).Throw();
                }

                return;
            }

            task.Result?.Invoke(context);
        }

        protected override void Cancel(AsyncCodeActivityContext context) => (context.UserState as CancellationTokenSource)?.Cancel();
    }
}
