using System;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// A region was chosen in an application whose content is copied by cell range only; the caller
/// names the application in the message.
/// </summary>
[Serializable]
public class CopyRegionNotSupportedException : SemaException
{
    public CopyRegionNotSupportedException(string message) : base(message) { }
}
