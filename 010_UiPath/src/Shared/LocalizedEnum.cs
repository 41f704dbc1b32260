using System.ComponentModel;
using System.Reflection;

namespace UiPath.Shared;

/// <summary>
/// An enum value with the name that a list shows for it: its display name, else its description,
/// else the member name.
/// </summary>
internal class LocalizedEnum
{
    public LocalizedEnum(string name, object value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }

    public object Value { get; }

    public static List<LocalizedEnum> GetLocalizedValues(Type enumType, Array values)
    {
        var type = Nullable.GetUnderlyingType(enumType) ?? enumType;
        return values.Cast<object>().Select(value => new LocalizedEnum(GetName(type, value), value)).ToList();
    }

    private static string GetName(Type enumType, object value)
    {
        var field = enumType.GetField(Enum.GetName(enumType, value) ?? string.Empty);
        return field?.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName
            ?? field?.GetCustomAttribute<DescriptionAttribute>()?.Description
            ?? value?.ToString();
    }
}
