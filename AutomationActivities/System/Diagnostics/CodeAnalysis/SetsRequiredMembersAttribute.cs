namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Specifies that this constructor sets all required members for the current type, and callers do not need to set any required members themselves.
    /// </summary>
    /// <remarks>
    /// This type only exists so that required members compile on target frameworks that lack it.
    /// </remarks>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Style", "IDE0060:Remove unused parameter", Justification = "Embedded from Roslyn sources")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    internal sealed class SetsRequiredMembersAttribute : Attribute
    {
    }
}
