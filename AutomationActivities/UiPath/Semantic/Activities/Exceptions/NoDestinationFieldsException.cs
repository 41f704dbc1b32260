using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// The destination holds no fields.
/// </summary>
[Serializable]
public class NoDestinationFieldsException : SemaException
{
    public NoDestinationFieldsException() : base(UiPath_UIAutomationNext.EmptyDestinationSchemaExceptionMessage) { }
}
