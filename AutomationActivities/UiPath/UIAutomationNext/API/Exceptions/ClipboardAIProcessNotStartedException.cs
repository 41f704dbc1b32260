using System;

namespace UiPath.UIAutomationNext.API.Exceptions;

/// <summary>
/// Thrown when the Clipboard AI process did not start.
/// </summary>
[Serializable]
public class ClipboardAIProcessNotStartedException : Exception
{
    public ClipboardAIProcessNotStartedException() : base()
    {
    }
}
