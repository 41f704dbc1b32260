using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using UiPath.Shared.Activities.Design.Contracts;

namespace UiPath.Shared.Activities.Design.Services
{
    /// <summary>
    /// Runs work on the UI thread of the design host, or of the thread that created it when there is
    /// no application.
    /// </summary>
    internal class DispatcherService : IDispatcherService
    {
        private readonly Dispatcher _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public void Invoke(Action action)
        {
            if (_dispatcher.CheckAccess())
            {
                action();
                return;
            }

            _dispatcher.Invoke(action);
        }

        public T Invoke<T>(Func<T> action)
        {
            return _dispatcher.CheckAccess() ? action() : _dispatcher.Invoke(action);
        }

        public Task InvokeAsync(Action action)
        {
            return _dispatcher.InvokeAsync(action).Task;
        }

        public Task InvokeAsync(Func<Task> func)
        {
            return _dispatcher.InvokeAsync(func).Task.Unwrap();
        }

        public Task<T> InvokeAsync<T>(Func<T> func)
        {
            return _dispatcher.InvokeAsync(func).Task;
        }

        public Task<T> InvokeAsync<T>(Func<Task<T>> func)
        {
            return _dispatcher.InvokeAsync(func).Task.Unwrap();
        }

        /// <summary>Lets the UI thread handle the work queued before this call.</summary>
        public void DoEvents()
        {
            _dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }
    }
}
