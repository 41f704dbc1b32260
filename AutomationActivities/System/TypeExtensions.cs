namespace System
{
    /// <remarks>
    /// This type only exists so that the newer type check compiles on target frameworks that lack
    /// it.
    /// </remarks>
    internal static class TypeExtensions
    {
        /// <summary>
        /// Whether a value of this type can be assigned to a variable of the target type.
        /// </summary>
        public static bool IsAssignableTo(this Type type, Type targetType) => targetType?.IsAssignableFrom(type) == true;
    }
}
