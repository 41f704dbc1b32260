/*
 * Serializable exception for an unsupported pattern, taking a message and an optional inner
 * exception that defaults to null.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts;

[Serializable]
public class DevUnsupportedPatternException : Exception
{
    public DevUnsupportedPatternException(string message, Exception? innerException = null) : base(message, innerException) { }
}
