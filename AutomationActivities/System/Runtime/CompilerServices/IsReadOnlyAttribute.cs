namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates that an API is readonly.
    /// </summary>
    /// <remarks>
    /// This type only exists to suppress usages of <see cref="IsReadOnlyAttribute"/> from newer target frameworks in shipped code.
    /// </remarks>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Style", "IDE0060:Remove unused parameter", Justification = "Embedded from Roslyn sources")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Method | global::System.AttributeTargets.Parameter | global::System.AttributeTargets.Property | global::System.AttributeTargets.ReturnValue, Inherited = false)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Usage", "CA2235:Mark all non-serializable fields", Justification = "Embedded from Roslyn sources")]
    internal sealed class IsReadOnlyAttribute : Attribute
    {
        /// <summary>
        /// The constructor takes no arguments, so the attribute carries no data. Inherited is
        /// false, so it is not passed on to overriding members, and it can be placed only on
        /// methods, parameters, properties and return values.
        /// </summary>
        public IsReadOnlyAttribute()
        {
        }
    }
}
