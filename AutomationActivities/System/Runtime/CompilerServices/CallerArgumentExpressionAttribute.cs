namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates that a parameter captures the expression passed for another parameter as a string.
    /// </summary>
    /// <remarks>
    /// This type only exists so that caller argument expressions compile on target frameworks that lack it.
    /// </remarks>
    [global::System.AttributeUsage(global::System.AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    internal sealed class CallerArgumentExpressionAttribute : Attribute
    {
        /// <summary>
        /// The parameter name is the one whose expression is captured.
        /// </summary>
        public CallerArgumentExpressionAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        /// <summary>The name of the parameter whose expression is captured.</summary>
        public string ParameterName { get; }
    }
}
