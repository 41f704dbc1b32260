/*
 * Serializable exception that carries only a message and offers no constructor taking an inner
 * exception.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts;

[Serializable]
public class UnsupportedPatternException : Exception
{
    public UnsupportedPatternException(string message) : base(message) { }
}
