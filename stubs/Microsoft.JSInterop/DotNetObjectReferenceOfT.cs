// Stand-in for Microsoft.JSInterop.DotNetObjectReference<TValue>: the handle of an object that
// script calls back into, until it is disposed.
using System;

namespace Microsoft.JSInterop
{
    public sealed class DotNetObjectReference<TValue> : IDisposable where TValue : class
    {
        internal DotNetObjectReference(TValue value)
        {
            Value = value;
        }

        public TValue Value { get; private set; }

        public void Dispose()
        {
            Value = null;
        }
    }
}
