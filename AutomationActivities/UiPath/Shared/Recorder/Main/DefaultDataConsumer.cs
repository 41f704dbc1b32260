/*
 * Passes each item given to Process straight to the settable ConsumerTask delegate; once Dispose
 * has set the flag, Process throws instead.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Main
{
    internal class DefaultDataConsumer<T> : IDataConsumer<T>, IDisposable
    {
        private bool _isDisposed;
        public Func<T, CancellationToken, Task> ConsumerTask { get; set; }

        public void Process(T data)
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(DefaultDataConsumer<T>));
            }
            // ConsumerTask must be set beforehand; the returned task is not awaited, so Process
            // returns as soon as the delegate returns.
            this.ConsumerTask(data, CancellationToken.None);
        }

        public void Dispose()
        {
            _isDisposed = true;
        }
    }
}
