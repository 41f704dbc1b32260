using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Models.Caching
{
    /// <summary>
    /// Keeps the keys most recently used, up to a number: using a key past that number makes the
    /// one used longest ago go.
    /// </summary>
    internal class RemoveOldItemsPolicy<TKey>
    {
        private readonly LinkedList<TKey> _order = new();
        private readonly Dictionary<TKey, LinkedListNode<TKey>> _nodes = new();

        public RemoveOldItemsPolicy(int maxItems)
        {
            MaxItems = maxItems;
        }

        public int MaxItems { get; }

        /// <summary>
        /// Records a use of the key; the keys that are to go because of it.
        /// </summary>
        public IReadOnlyList<TKey> Use(TKey key)
        {
            if (_nodes.TryGetValue(key, out var node))
            {
                _order.Remove(node);
                _order.AddFirst(node);
                return new TKey[0];
            }

            _nodes[key] = _order.AddFirst(key);
            var removed = new List<TKey>();
            while (_order.Count > MaxItems)
            {
                var last = _order.Last.Value;
                _order.RemoveLast();
                _nodes.Remove(last);
                removed.Add(last);
            }

            return removed;
        }
    }
}
