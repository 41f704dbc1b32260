using System.Text.RegularExpressions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Variables held in memory for an editor that is not tied to a workflow, such as a wizard that
/// writes coded workflows; there is no workflow to save them to.
/// </summary>
internal class DetachedVariablesProvider : IVariablesProvider
{
    private static readonly Regex s_validName = new(@"^[A-Za-z_][A-Za-z0-9_]*$");

    /// <summary>The types that a variable of a selector may have.</summary>
    private static readonly Type[] s_selectableTypes = { typeof(string), typeof(int) };

    /// <summary>
    /// Names are kept unique, because AddOrUpdate removes an entry of the same name before adding.
    /// </summary>
    private readonly List<VariableInfo> _variables = new();

    public IEnumerable<VariableInfo> Variables => _variables.Where(v => v.VariableType == VariableType.Variable);

    public IEnumerable<VariableInfo> Arguments => _variables.Where(v => v.VariableType != VariableType.Variable);

    public IEnumerable<VariableInfo> GetSelectableVariables() => _variables.Where(v => s_selectableTypes.Contains(v.Type));

    public bool TryGetVariable(string name, out VariableInfo variable)
    {
        variable = _variables.FirstOrDefault(v => v.Name == name);
        return variable != null;
    }

    public bool TryGetDefaultVariableValueAsObject(string name, out object value)
    {
        value = TryGetVariable(name, out var variable) ? variable.DefaultValue : null;
        return variable != null;
    }

    public bool IsValidVariableName(string name) => name != null && s_validName.IsMatch(name);

    public void AddVariable(VariableInfo variable) => AddOrUpdate(new[] { variable });

    public void AddVariables(IEnumerable<VariableInfo> variables) => AddOrUpdate(variables);

    public void AddOrUpdate(IEnumerable<VariableInfo> variables)
    {
        foreach (var variable in variables ?? Enumerable.Empty<VariableInfo>())
        {
            // A replaced variable moves to the end of the list. If a batch repeats a name, its
            // last item wins.
            _variables.RemoveAll(v => v.Name == variable.Name);
            _variables.Add(variable);
        }
    }

    public void UpdateVariableName(string name, string newName)
    {
        if (TryGetVariable(name, out var variable))
            _variables[_variables.IndexOf(variable)] = new VariableInfo(newName, variable.DefaultValue, variable.Type, variable.VariableType, variable.Reference);
    }

    public void UpdateVariableDefaultValue(string name, object defaultValue)
    {
        if (TryGetVariable(name, out var variable))
            variable.DefaultValue = defaultValue;
    }

    public void SaveChanges(bool saveChanges)
    {
    }
}
