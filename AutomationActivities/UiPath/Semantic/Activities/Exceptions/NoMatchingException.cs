using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// No source field matched a destination field.
/// </summary>
[Serializable]
public class NoMatchingException : SemaException
{
    public NoMatchingException() : base(UiPath_UIAutomationNext.SemaNoItemsMatched) { }
}
