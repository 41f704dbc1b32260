using System;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// Holds a value until it is disposed, and tells its owner once, on the first Dispose, so the
    /// owner can undo what the value stands for.
    /// </summary>
    internal sealed class DisposableContainer<T> : IDisposable
    {
        private bool _disposed;

        public DisposableContainer(T value)
        {
            Value = value;
        }

        public event EventHandler Disposed;

        public T Value { get; }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            Disposed?.Invoke(this, EventArgs.Empty);
        }
    }
}
