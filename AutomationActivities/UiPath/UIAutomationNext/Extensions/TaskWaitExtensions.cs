using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class TaskWaitExtensions
    {
        /// <summary>
        /// Waits for the task until the token is cancelled, then throws OperationCanceledException;
        /// the task itself runs on.
        /// </summary>
        public static async Task<T> WaitAsync<T>(this Task<T> task, CancellationToken token)
        {
            var cancelled = new TaskCompletionSource<T>();
            using (token.Register(() => cancelled.TrySetCanceled(token)))
            {
                return await await Task.WhenAny(task, cancelled.Task);
            }
        }
    }
}
