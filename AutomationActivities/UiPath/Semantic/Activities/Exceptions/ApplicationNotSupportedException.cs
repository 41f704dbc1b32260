using System;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// The indicated application or page is not supported. The caller gives the message.
/// </summary>
[Serializable]
public class ApplicationNotSupportedException : SemaException
{
    public ApplicationNotSupportedException(string message) : base(message) { }
}
