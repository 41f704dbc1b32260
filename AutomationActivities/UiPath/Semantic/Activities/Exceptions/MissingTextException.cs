using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// The indicated element holds no text.
/// </summary>
[Serializable]
public class MissingTextException : SemaException
{
    public MissingTextException() : base(UiPath_UIAutomationNext.UnableToExtractData) { }
}
