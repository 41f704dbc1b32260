namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// This attribute is used to mark embedded types using a mechanism similar to one provided in .NET Framework 4.0
    /// </summary>
    /// <remarks>
    /// Structural types must also be compared ignoring this attribute.
    /// </remarks>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Style", "IDE0060:Remove unused parameter", Justification = "Embedded from Roslyn sources")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Struct | global::System.AttributeTargets.Class | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Usage", "CA2235:Mark all non-serializable fields", Justification = "Embedded from Roslyn sources")]
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
        /// <summary>
        /// The constructor takes no arguments, so the attribute carries no data; only its presence
        /// on a type matters. The usage list allows classes, structs, interfaces, delegates and
        /// enums, but not members.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
