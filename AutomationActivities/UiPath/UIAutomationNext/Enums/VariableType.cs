namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// Whether a name that a selector uses is a workflow variable or an argument.
/// </summary>
public enum VariableType
{
    Variable,
    Argument,
    InArgument,
}
