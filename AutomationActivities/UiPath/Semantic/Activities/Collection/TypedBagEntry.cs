namespace UiPath.Semantic.Activities.Collection;

/// <summary>
///     Stored value inside <see cref="TypedBagContainer" />,
///     only for use inside <see cref="TypedBagContainer" />.
/// </summary>
internal readonly struct TypedBagEntry
{
    /// <summary>
    ///     Retrieves the internally stored value.
    /// </summary>
    public object? Value { get; init; }

    /// <summary>
    ///     Retrieves the value type.
    /// </summary>
    public Type ValueType { get; init; }

    /// <summary>
    /// Returns the stored value unchanged; serialization uses this instead of Value directly.
    /// </summary>
    public object? GetValue()
    {
        return Value;
    }

    /// <summary>
    /// ValueType is the declared type T from Set&lt;T&gt;, not the runtime type of the value, so a
    /// null value still keeps a type.
    /// </summary>
    public static TypedBagEntry Create(Type valueType, object? value)
    {
        return new TypedBagEntry {Value = value, ValueType = valueType};
    }
}
