using System;
using System.Activities;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// An activity whose work runs asynchronously, off the workflow thread. ExecuteAsync starts on
    /// the workflow thread, where it may read its arguments, and hands back what to do on the
    /// workflow context once the work is done. A failed run is retried for as long as the activity
    /// asks for it, and with ContinueOnError set an exception that the activity deems continuable does
    /// not fault the workflow.
    /// </summary>
    public abstract class ContinuableAsyncNativeActivity : NativeActivity, IWithTelemetryOperation
    {
        private readonly Variable<NoPersistHandle> _noPersistHandle = new();
        private readonly Variable<CancellationTokenSource> _cancellation = new();
        private readonly Variable<int> _retryCount = new();

        public virtual InArgument<bool> ContinueOnError { get; set; }

        protected override bool CanInduceIdle => true;

        protected abstract Task<Action<NativeActivityContext>> ExecuteAsync(NativeActivityContext context, CancellationToken cancellationToken);

        protected virtual bool IsContinuableException(Exception ex) => true;

        protected virtual bool IsThrowable(NativeActivityContext context, Exception ex) =>
            !(ContinueOnError?.Get(context) == true && IsContinuableException(ex));

        /// <summary>
        /// Asked after each failed run, with the exception it ended with and the number of retries
        /// made so far; the run is retried for as long as it answers true.
        /// </summary>
        protected virtual bool ShouldRetry(NativeActivityContext context, object executionValue, int retryCount) => false;

        protected virtual void PrepareForRetry(NativeActivityContext context, int retryCount)
        {
        }

        /// <summary>
        /// The telemetry of the run in progress, sent when the run ends.
        /// </summary>
        protected ITelemetryOperationWrapper TelemetryOperation { get; private set; }

        public ITelemetryOperationWrapper GetTelemetryOperation() => TelemetryOperation;

        protected ITelemetryOperationWrapper CreateTelemetryOperation(string operationName, bool isCodedWorkflow) =>
            new TelemetryOperationWrapper(operationName ?? DisplayName);

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            metadata.AddImplementationVariable(_noPersistHandle);
            metadata.AddImplementationVariable(_cancellation);
            metadata.AddImplementationVariable(_retryCount);
            metadata.AddDefaultExtensionProvider(() => new ContinuableAsyncResumer());
        }

        protected override void Execute(NativeActivityContext context)
        {
            _noPersistHandle.Get(context).Enter(context);
            TelemetryOperation = CreateTelemetryOperation(null, false);
            Start(context);
        }

        /// <summary>
        /// While the asynchronous part runs, it is cancelled, and its end marks the activity
        /// canceled; once it has ended, the runtime cancels the children that its action scheduled.
        /// </summary>
        protected override void Cancel(NativeActivityContext context)
        {
            var cancellation = _cancellation.Get(context);
            if (cancellation == null)
            {
                base.Cancel(context);
                return;
            }

            cancellation.Cancel();
        }

        private void Start(NativeActivityContext context)
        {
            var cancellation = new CancellationTokenSource();
            _cancellation.Set(context, cancellation);
            var bookmark = context.CreateBookmark(OnCompleted);
            var resumer = context.GetExtension<ContinuableAsyncResumer>();
            Task<Action<NativeActivityContext>> task;
            try
            {
                task = ExecuteAsync(context, cancellation.Token);
            }
            catch (Exception ex)
            {
                task = Task.FromException<Action<NativeActivityContext>>(ex);
            }

            task.ContinueWith(t => resumer.Resume(bookmark, t), TaskScheduler.Default);
        }

        private void OnCompleted(NativeActivityContext context, Bookmark bookmark, object value)
        {
            var task = (Task<Action<NativeActivityContext>>)value;
            _cancellation.Get(context)?.Dispose();
            _cancellation.Set(context, null);
            if (context.IsCancellationRequested)
            {
                _noPersistHandle.Get(context).Exit(context);
                context.MarkCanceled();
                return;
            }

            if (task.IsFaulted || task.IsCanceled)
            {
                var ex = task.IsCanceled ? new OperationCanceledException() : task.Exception.InnerException ?? task.Exception;
                var retryCount = _retryCount.Get(context);
                if (ShouldRetry(context, ex, retryCount))
                {
                    _retryCount.Set(context, retryCount + 1);
                    PrepareForRetry(context, retryCount + 1);
                    Start(context);
                    return;
                }

                _noPersistHandle.Get(context).Exit(context);
                TelemetryOperation?.SendWithException(ex);
                if (IsThrowable(context, ex))
                {
                    ExceptionDispatchInfo.Capture(ex).Throw();
                }

                return;
            }

            _noPersistHandle.Get(context).Exit(context);
            task.Result?.Invoke(context);
            TelemetryOperation?.Send();
        }
    }
}
