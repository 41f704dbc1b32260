using System;
using UiPath.Driver.Shared.Logger;

namespace UiPath.Driver.Shared
{
    /// <summary>
    /// Disposable implementation of IDisposable interface
    /// </summary>
#pragma warning disable SA1649
    internal abstract class DisposableBaseThreadSafe : IDisposable
#pragma warning restore SA1649
    {
        private readonly object _disposeLock = new object();
        private bool _isDisposed;

        /// <summary>
        /// Dispose() implementation
        /// </summary>
        protected abstract void DisposeImpl();

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            Log.Info("Enter, class=" + this.GetType().Name);
            // The flag is set before DisposeImpl runs, so a second or concurrent Dispose exits
            // early even if DisposeImpl throws. DisposeImpl therefore runs at most once.
            lock (_disposeLock)
            {
                // If we are already disposed, simply return
                if (_isDisposed)
                {
                    Log.Info("Early exit, is disposed");
                    return;
                }

                // Mark this instance as disposed
                _isDisposed = true;

                // dispose underlying object
                DisposeImpl();
            }

            // Skipped on the early-exit path and when DisposeImpl throws.
            Log.Info("Exit, class=" + this.GetType().Name);
        }

        /// <summary>
        /// Called when the instance is accessed after being disposed.
        /// </summary>
        /// <extension><i>By default, this throws an <see cref="ObjectDisposedException"/>.</i></extension>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "<Pending>")]
        protected virtual void OnObjectDisposed()
        {
            throw new ObjectDisposedException(this.GetType().Name);
        }

        /// <summary>
        /// Performs a method, in thread-safe manner, while preventing the object from being disposed
        /// </summary>
        /// <remarks>
        /// NOTE: Since this is executed under a lock, make sure we don't call unsafe methods which could block.
        /// </remarks>
        protected void ExecuteSafeIfDisposed(System.Action method)
        {
            // Work and dispose share one lock, so Dispose waits until a running method finishes
            // and a method never runs after disposal has begun.
            lock (_disposeLock)
            {
                if (_isDisposed)
                {
                    // By default this throws, so the return after it is reached only when a
                    // subclass overrides OnObjectDisposed without throwing.
                    OnObjectDisposed();
                    return;
                }
                method();
            }
        }

        /// <summary>
        /// Performs a method, in thread-safe manner, while preventing the object from being disposed
        /// </summary>
        /// <remarks>
        /// NOTE: Since this is executed under a lock, make sure we don't call unsafe methods which could block.
        /// </remarks>
        protected TResult ExecuteSafeIfDisposed<TResult>(TResult resultIfDisposed, System.Func<TResult> method)
        {
            lock (_disposeLock)
            {
                if (_isDisposed)
                {
                    // The fallback value is returned only when an override of OnObjectDisposed
                    // does not throw. The default override throws ObjectDisposedException.
                    OnObjectDisposed();
                    return resultIfDisposed;
                }
                return method();
            }
        }
    }
}
