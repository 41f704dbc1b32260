using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
namespace UiPath.DocumentUnderstanding.ML.Activities.Exceptions
{
    /// <summary>
    /// Thrown with a caller-supplied message only; it adds no fields of its own and has no
    /// serialization constructor.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Serializable]
    public class NotSupportedServerVersionException : Exception
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public NotSupportedServerVersionException(string message) : base(message)
        {
        }
    }
}
