using System;
using System.Diagnostics;
using System.Threading;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// A deadline that runs from its creation, joined to a cancellation token. Made from a
    /// cancellation token alone, it never times out.
    /// </summary>
    internal class TimeoutToken
    {
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private readonly int _timeoutMilliseconds;

        public TimeoutToken(int timeoutMilliseconds, CancellationToken cancellationToken)
        {
            _timeoutMilliseconds = timeoutMilliseconds;
            CancellationToken = cancellationToken;
        }

        public TimeoutToken(TimeSpan timeout, CancellationToken cancellationToken)
            : this((int)Math.Min(int.MaxValue, Math.Max(0, timeout.TotalMilliseconds)), cancellationToken)
        {
        }

        public static TimeoutToken FromCancellationToken(CancellationToken cancellationToken) => new TimeoutToken(Timeout.Infinite, cancellationToken);

        public CancellationToken CancellationToken { get; }

        public bool IsCancellationRequested => CancellationToken.IsCancellationRequested;

        public bool IsInitialTimeoutExpired => _timeoutMilliseconds != Timeout.Infinite && _stopwatch.ElapsedMilliseconds >= _timeoutMilliseconds;

        public bool IsTimedOut => IsInitialTimeoutExpired;

        /// <summary>
        /// int.MaxValue when there is no deadline, else the time left, never below 0.
        /// </summary>
        public int GetRemainingMilliseconds()
        {
            if (_timeoutMilliseconds == Timeout.Infinite)
            {
                return int.MaxValue;
            }
            return (int)Math.Max(0, _timeoutMilliseconds - _stopwatch.ElapsedMilliseconds);
        }

        public void ThrowIfCancellationRequested() => CancellationToken.ThrowIfCancellationRequested();
    }
}
