using System;
using System.Threading;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Runs work on the thread whose synchronization context was taken at initialization; without
    /// one, or on that thread already, the work runs right away on the calling thread.
    /// </summary>
    internal class SynchronizationContextService : Contracts.ISynchronizationContextService
    {
        private SynchronizationContext _context;

        public void Initialize() => _context = SynchronizationContext.Current;

        public void Invoke(Action action) => Invoke<object>(() =>
        {
            action();
            return null;
        });

        /// <summary>
        /// An exception of the work is thrown again to the caller.
        /// </summary>
        public T Invoke<T>(Func<T> func)
        {
            var context = _context;
            if (context == null || context == SynchronizationContext.Current)
            {
                return func();
            }

            T result = default;
            Exception error = null;
            context.Send(_ =>
            {
                try
                {
                    result = func();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }, null);
            if (error != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }

            return result;
        }
    }
}
