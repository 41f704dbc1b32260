using System;

namespace UiPath.UIAutomationNext.API.Exceptions;

/// <summary>
/// Thrown when the Clipboard AI process gave no answer.
/// </summary>
[Serializable]
public class ClipboardAIResponseNotAvailableException : Exception
{
    public ClipboardAIResponseNotAvailableException() : base()
    {
    }
}
