using System;
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Models.Caching
{
    /// <summary>
    /// A cache safe across threads whose policy decides which entries go as new ones come; values
    /// that go are disposed unless that is turned off.
    /// </summary>
    internal class ConcurrentCache<TKey, TValue>
    {
        /// <summary>
        /// One lock guards both the dictionary and the policy, and the policy is only called under
        /// it.
        /// </summary>
        private readonly object _lock = new();
        private readonly Dictionary<TKey, TValue> _items = new();
        private readonly RemoveOldItemsPolicy<TKey> _policy;

        public ConcurrentCache(RemoveOldItemsPolicy<TKey> policy)
        {
            _policy = policy;
        }

        /// <summary>
        /// Read at each release; turn it off when values are owned elsewhere.
        /// </summary>
        public bool IsDisposeOnRemoveEnabled { get; set; } = true;

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_lock)
            {
                if (!_items.TryGetValue(key, out value))
                {
                    return false;
                }

                // A read counts as a use. Keys the policy returns here are ignored, so only
                // AddOrUpdate evicts.
                _policy.Use(key);
                return true;
            }
        }

        public void AddOrUpdate(TKey key, TValue value)
        {
            lock (_lock)
            {
                // The old value is released only if it differs by Equals; re-adding the same value
                // keeps it alive.
                if (_items.TryGetValue(key, out var old) && !Equals(old, value))
                {
                    Release(old);
                }

                _items[key] = value;
                // If the policy returns the key just added, its new value is removed and released
                // too.
                foreach (var removed in _policy.Use(key))
                {
                    // Keys the policy names that are no longer in the dictionary are skipped.
                    if (_items.TryGetValue(removed, out var removedValue))
                    {
                        _items.Remove(removed);
                        Release(removedValue);
                    }
                }
            }
        }

        private void Release(TValue value)
        {
            // Dispose runs inside the lock, so a slow Dispose holds up all other callers.
            if (IsDisposeOnRemoveEnabled && value is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
