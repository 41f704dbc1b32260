/*
 * Holds the outcome of applying a variable: whether it succeeded, the new and previous variable
 * names, the replacement text and whether an existing variable was being edited. Success and Fail
 * build identical results except for the IsSuccess flag they set.
 */
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Events;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor;

internal class UseVariableResult
{
    public UseVariableResult(bool isSuccess, string variableName, string oldVariableName, string replacedText, bool isEditMode)
    {
        IsSuccess = isSuccess;
        IsEditMode = isEditMode;
        VariableName = variableName;
        OldVariableName = oldVariableName;
        ReplacedText = replacedText;
    }

    public string ReplacedText { get; }

    public string OldVariableName { get; }

    public string VariableName { get; }

    public bool IsEditMode { get; }

    public bool IsSuccess { get; }

    /// <summary>
    /// IsSuccess is not passed on, so the event arguments carry only the name, previous name,
    /// replacement text and edit flag.
    /// </summary>
    public VariableAddedEventArgs ToEventArgs()
    {
        return new VariableAddedEventArgs(VariableName, OldVariableName, ReplacedText, IsEditMode);
    }

    public static UseVariableResult Success(string variableName, string oldVariableName, string replacedText, bool isEditMode)
    {
        return new UseVariableResult(true, variableName, oldVariableName, replacedText, isEditMode);
    }

    public static UseVariableResult Fail(string variableName, string oldVariableName, string replacedText, bool isEditMode)
    {
        return new UseVariableResult(false, variableName, oldVariableName, replacedText, isEditMode);
    }
}
