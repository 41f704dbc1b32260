using System.ComponentModel;
using System.Reflection;

namespace UiPath.Shared;

/// <summary>
/// An entry of a list of choices: the name that the list shows, its description, and the value
/// or the name of the variable that it stands for.
/// </summary>
internal class LocalizedEnum
{
    public LocalizedEnum()
    {
    }

    public LocalizedEnum(string name, object value)
    {
        Name = name;
        Value = value;
    }

    public LocalizedEnum(string name, object value, string description)
        : this(name, value)
    {
        Description = description;
    }

    public string Name { get; set; }

    public string Description { get; set; }

    public string VariableName { get; set; }

    public object Value { get; set; }

    /// <summary>
    /// The values of an enum, each named by its display name, else its description, else the
    /// member name; all the values of the enum when none are given.
    /// </summary>
    public static List<LocalizedEnum> GetLocalizedValues(Type enumType, Array values = null)
    {
        var type = Nullable.GetUnderlyingType(enumType) ?? enumType;
        return (values ?? Enum.GetValues(type)).Cast<object>().Select(value => new LocalizedEnum(GetName(type, value), value)).ToList();
    }

    /// <summary>The entry of one value of an enum, named as in GetLocalizedValues.</summary>
    public static LocalizedEnum GetLocalizedValue(Type enumType, object value)
    {
        return new LocalizedEnum(GetName(Nullable.GetUnderlyingType(enumType) ?? enumType, value), value);
    }

    private static string GetName(Type enumType, object value)
    {
        var field = enumType.GetField(Enum.GetName(enumType, value) ?? string.Empty);
        return field?.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName
            ?? field?.GetCustomAttribute<DescriptionAttribute>()?.Description
            ?? value?.ToString();
    }
}
