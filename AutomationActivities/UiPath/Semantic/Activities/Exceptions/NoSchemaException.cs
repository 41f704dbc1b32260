using System;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// No schema could be read. The caller gives the message.
/// </summary>
[Serializable]
public class NoSchemaException : SemaException
{
    public NoSchemaException(string message) : base(message) { }
}
