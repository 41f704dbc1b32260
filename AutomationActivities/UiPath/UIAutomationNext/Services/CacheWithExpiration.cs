using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// A value that is read again once it is older than the expiration; callers that ask at the
    /// same time wait for one read. The read is handed the previous value, if any.
    /// </summary>
    internal class CacheWithExpiration<T> : ICacheWithExpiration
    {
        private readonly Func<T, CancellationToken, Task<T>> _factory;
        private readonly int _expirationMs;
        private readonly string _name;
        private readonly ITaggedLogger _logger;
        private readonly SemaphoreSlim _lock = new(1, 1);
        private readonly Stopwatch _age = new();
        private bool _hasValue;
        private T _value;

        public CacheWithExpiration(Func<CancellationToken, Task<T>> factory, int expirationMs, string name = null, ITaggedLogger logger = null)
            : this((_, token) => factory(token), expirationMs, name, logger)
        {
        }

        public CacheWithExpiration(Func<T, CancellationToken, Task<T>> factory, int expirationMs, string name = null, ITaggedLogger logger = null)
        {
            _factory = factory;
            _expirationMs = expirationMs;
            _name = name;
            _logger = logger;
        }

        async Task<object> ICacheWithExpiration.GetAsync(CancellationToken token) => await GetAsync(token);

        public async Task<T> GetAsync(CancellationToken token = default)
        {
            // Taken before the try, so a wait that is cancelled never releases a lock it does not
            // hold.
            await _lock.WaitAsync(token);
            try
            {
                // The flag is needed because a stopwatch that was never started reads zero, so
                // without it the first call would return the default value.
                if (_hasValue && _age.ElapsedMilliseconds < _expirationMs)
                {
                    return _value;
                }

                _logger?.Verbose?.Write($"{_name}: reading the value again");
                // If the factory throws, the old value and age are kept, so the next call tries
                // the read again.
                _value = await _factory(_value, token);
                _hasValue = true;
                // The age counts from the end of the read, not from its start.
                _age.Restart();
                return _value;
            }
            finally
            {
                _lock.Release();
            }
        }
    }
}
