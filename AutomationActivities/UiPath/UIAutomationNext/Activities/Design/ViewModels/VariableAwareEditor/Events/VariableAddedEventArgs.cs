using System;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Events;

/// <summary>
/// A variable put into a text: its name, the name it replaced when editing, and the text it
/// replaced.
/// </summary>
internal class VariableAddedEventArgs : EventArgs
{
    public VariableAddedEventArgs(string variableName, string oldVariableName, string replacedText, bool isEditMode)
    {
        VariableName = variableName;
        OldVariableName = oldVariableName;
        ReplacedText = replacedText;
        IsEditMode = isEditMode;
    }

    public string VariableName { get; }

    public string OldVariableName { get; }

    public string ReplacedText { get; }

    public bool IsEditMode { get; }
}
