using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A workflow variable or argument that a selector may use: its name, type and default value, and
/// the model item it stands for.
/// </summary>
internal class VariableInfo
{
    /// <summary>
    /// The types a variable may be created with, by the name that its DTO carries, in any case.
    /// </summary>
    private static readonly Type[] s_dtoTypes = { typeof(string), typeof(int) };

    public VariableInfo(string name, object defaultValue, Type type, VariableType variableType = VariableType.Variable, object reference = null)
    {
        Name = name;
        DefaultValue = defaultValue;
        Type = type;
        VariableType = variableType;
        Reference = reference;
    }

    public VariableInfo(string name, object defaultValue, string typeName, VariableType variableType = VariableType.Variable)
        : this(name, defaultValue, s_dtoTypes.FirstOrDefault(t => string.Equals(t.Name, typeName, StringComparison.OrdinalIgnoreCase)), variableType)
    {
    }

    public string Name { get; }

    public object DefaultValue { get; set; }

    public Type Type { get; }

    public VariableType VariableType { get; }

    /// <summary>The model item of the variable or argument, when it comes from a workflow.</summary>
    public object Reference { get; }

    /// <summary>Made in an editor and not in a workflow yet: it has no model item.</summary>
    public bool IsNew => Reference == null;
}
