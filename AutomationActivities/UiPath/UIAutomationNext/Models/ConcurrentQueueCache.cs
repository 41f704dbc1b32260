using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// A cache safe across threads that holds the last entries added, up to a number: adding past
    /// it makes the entry added first go.
    /// </summary>
    internal class ConcurrentQueueCache<TKey, TValue>
    {
        private readonly object _lock = new();
        private readonly Dictionary<TKey, TValue> _items = new();
        private readonly Queue<TKey> _order = new();
        private readonly int _capacity;

        public ConcurrentQueueCache(int capacity)
        {
            _capacity = capacity;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_lock)
            {
                return _items.TryGetValue(key, out value);
            }
        }

        /// <summary>Adds the entry unless the key is there already; whether it was added.</summary>
        public bool TryAdd(TKey key, TValue value)
        {
            lock (_lock)
            {
                if (_items.ContainsKey(key))
                {
                    return false;
                }

                Add(key, value);
                return true;
            }
        }

        public void AddOrUpdate(TKey key, TValue value)
        {
            lock (_lock)
            {
                if (_items.ContainsKey(key))
                {
                    _items[key] = value;
                    return;
                }

                Add(key, value);
            }
        }

        private void Add(TKey key, TValue value)
        {
            _items[key] = value;
            _order.Enqueue(key);
            while (_order.Count > _capacity)
            {
                _items.Remove(_order.Dequeue());
            }
        }
    }
}
