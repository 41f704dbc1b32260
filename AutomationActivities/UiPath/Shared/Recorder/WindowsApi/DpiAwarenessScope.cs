using System;

namespace UiPath.Shared.Recorder.WindowsApi
{
    /// <summary>
    /// The calling thread's DPI awareness as it was changed; disposing restores the previous one.
    /// Not valid when the change failed.
    /// </summary>
    internal sealed class DpiAwarenessScope : IDisposable
    {
        private readonly IntPtr _previous;

        public DpiAwarenessScope(IntPtr previous)
        {
            _previous = previous;
        }

        public bool IsValid => _previous != IntPtr.Zero;

        public void Dispose()
        {
            if (_previous != IntPtr.Zero)
            {
                User32.SetThreadDpiAwarenessContext(_previous);
            }
        }
    }
}
