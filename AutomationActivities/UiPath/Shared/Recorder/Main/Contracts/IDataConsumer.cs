/*
 * Disposable consumer of T items whose work is a settable async delegate that takes the item and a
 * token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface IDataConsumer<T> : IDisposable
    {
        Func<T, CancellationToken, Task> ConsumerTask { get; set; }

        void Process(T data);
    }
}
