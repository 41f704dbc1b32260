/*
 * Builds an IEqualityComparer from delegates so that hashed collections or LINQ calls can compare
 * items by a custom rule. Without a hash delegate, an item's own hash is used, and a null item
 * hashes to 0. Items the callback treats as equal need equal hashes.
 */
using System;
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Helpers
{
    class EqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equalityCallback;
        private readonly Func<T, int> _getHashCode;

        private EqualityComparer(Func<T, T, bool> equalityCallback, Func<T, int> getHashCode = null)
        {
            _equalityCallback = equalityCallback;
            _getHashCode = getHashCode ?? (t => t?.GetHashCode() ?? 0);
        }

        public static IEqualityComparer<T> Create(Func<T, T, bool> equalityCallback, Func<T, int> getHashCode = null)
            => new EqualityComparer<T>(equalityCallback, getHashCode);

        public bool Equals(T x, T y) => _equalityCallback.Invoke(x, y);

        public int GetHashCode(T obj) => _getHashCode?.Invoke(obj) ?? obj.GetHashCode();
    }
}
