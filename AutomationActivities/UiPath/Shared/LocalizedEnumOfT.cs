namespace UiPath.Shared;

/// <summary>
/// The localized values of one enum type, in declaration order.
/// </summary>
internal static class LocalizedEnum<T> where T : struct
{
    /// <summary>
    /// Takes only the values that the filter accepts; all of them without a filter.
    /// </summary>
    public static List<LocalizedEnum> GetLocalizedValues(Func<T, bool> filter = null)
    {
        var values = Enum.GetValues(typeof(T)).Cast<T>().Where(v => filter?.Invoke(v) ?? true).ToArray();
        return LocalizedEnum.GetLocalizedValues(typeof(T), values);
    }

    public static LocalizedEnum GetLocalizedValue(T value) => LocalizedEnum.GetLocalizedValue(typeof(T), value);
}
