/*
 * Exception type, serializable, with only a parameterless constructor and no message.
 */
using System;

namespace UiPath.UIAutomationNext.API.Exceptions;

[Serializable]
public class SelectionProcessNotStartedException : Exception
{
    public SelectionProcessNotStartedException() : base()
    {
    }
}
