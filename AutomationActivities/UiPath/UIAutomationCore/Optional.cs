namespace UiPath.UIAutomationCore
{
    /// <summary>
    /// A value that is given, even when that value is null. A null Optional means "not given",
    /// so a method with an Optional parameter can tell "keep" (null) from "set to null".
    /// </summary>
    public class Optional<T>
    {
        public Optional(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public static implicit operator Optional<T>(T value) => new Optional<T>(value);

        /// <summary>
        /// The given value; read only an Optional that is not null.
        /// </summary>
        public static implicit operator T(Optional<T> optional) => optional.Value;
    }
}
