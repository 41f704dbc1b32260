namespace System.Collections.Generic
{
    /// <summary>
    /// A read-only set.
    /// </summary>
    /// <remarks>
    /// This type only exists so that read-only sets compile on target frameworks that lack it.
    /// </remarks>
    internal interface IReadOnlySet<T> : IReadOnlyCollection<T>
    {
        bool Contains(T item);
    }
}
