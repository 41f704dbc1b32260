using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions;

/// <summary>
/// The form holds no fields.
/// </summary>
[Serializable]
public class NoFormFieldsException : SemaException
{
    public NoFormFieldsException() : base(UiPath_UIAutomationNext.SchemaIsEmpty) { }
}
