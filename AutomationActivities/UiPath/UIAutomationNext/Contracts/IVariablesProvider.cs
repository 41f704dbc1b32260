using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// The variables and arguments that a selector of an activity may use, and the ones that an
/// editor adds or changes, kept until they are saved.
/// </summary>
internal interface IVariablesProvider
{
    IEnumerable<VariableInfo> Variables { get; }

    IEnumerable<VariableInfo> Arguments { get; }

    /// <summary>The variables and arguments of a type that a selector can hold.</summary>
    IEnumerable<VariableInfo> GetSelectableVariables();

    bool TryGetVariable(string name, out VariableInfo variable);

    bool TryGetDefaultVariableValueAsObject(string name, out object value);

    bool IsValidVariableName(string name);

    void AddVariable(VariableInfo variable);

    void AddVariables(IEnumerable<VariableInfo> variables);

    void AddOrUpdate(IEnumerable<VariableInfo> variables);

    void UpdateVariableName(string name, string newName);

    void UpdateVariableDefaultValue(string name, object defaultValue);

    /// <summary>Writes the added and changed variables to the workflow, or drops them.</summary>
    void SaveChanges(bool saveChanges);
}
