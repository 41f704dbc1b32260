namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Reserved to be used by the compiler for tracking metadata: marks init-only setters.
    /// </summary>
    /// <remarks>
    /// This type only exists so that records and init accessors compile on target frameworks that lack it.
    /// </remarks>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Style", "IDE0060:Remove unused parameter", Justification = "Embedded from Roslyn sources")]
    internal static class IsExternalInit
    {
    }
}
