using System;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// The rectangle of a UI node could not be read. The caller gives the message.
/// </summary>
[Serializable]
public class UiNodeCannotGetRectangleException : SemaException
{
    public UiNodeCannotGetRectangleException(string message) : base(message) { }
}
