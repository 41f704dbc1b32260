using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace UiPath.Shared.Activities.Design.Extensions
{
    internal static class DispatcherExtensions
    {
        /// <summary>
        /// Runs the work on the dispatcher and returns when it has finished, while the dispatcher
        /// keeps handling its messages, so the UI stays responsive. A failure of the work is thrown
        /// here.
        /// </summary>
        public static void RunTaskSynchronouslyWithoutBlocking(this Dispatcher dispatcher, Func<Task> func, DispatcherPriority priority)
        {
            var frame = new DispatcherFrame();
            Task task = null;
            dispatcher.BeginInvoke(priority, new Action(() =>
            {
                task = func();
                task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
            }));
            Dispatcher.PushFrame(frame);
            task?.GetAwaiter().GetResult();
        }
    }
}
