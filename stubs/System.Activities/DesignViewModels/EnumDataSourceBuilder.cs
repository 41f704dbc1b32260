// Stand-in for System.Activities.DesignViewModels.EnumDataSourceBuilder<TEnum> of the design host:
// builds the items of a property that picks one enum value, with a converter between the value
// and what the property holds.
using System.Activities.ViewModels.Interfaces;

namespace System.Activities.DesignViewModels;

public class EnumDataSourceBuilder<TEnum> where TEnum : struct, Enum
{
    private readonly DataSourceBuilder<TEnum> _builder = new();

    public DataSourceEnumOrder Order { get; private set; }

    public Func<TEnum, object> ToValue { get; private set; } = value => value;

    public Func<object, TEnum> FromValue { get; private set; } = value => value is TEnum e ? e : default;

    public static EnumDataSourceBuilder<TEnum> Configure(DataSourceEnumOrder order, Func<TEnum, string> label)
    {
        var result = new EnumDataSourceBuilder<TEnum> { Order = order };
        result._builder.WithLabel(label);
        return result;
    }

    public EnumDataSourceBuilder<TEnum> WithDescription(Func<TEnum, string> description)
    {
        _builder.WithDescription(description);
        return this;
    }

    public EnumDataSourceBuilder<TEnum> WithTooltip(Func<TEnum, string> tooltip)
    {
        _builder.WithTooltip(tooltip);
        return this;
    }

    public EnumDataSourceBuilder<TEnum> WithSingleItemConverter<TValue>(Func<TEnum, TValue> toValue, Func<TValue, TEnum> fromValue)
    {
        ToValue = value => toValue(value);
        FromValue = value => value is TValue typed ? fromValue(typed) : default;
        return this;
    }

    public EnumDataSourceBuilder<TEnum> WithData(IReadOnlyList<TEnum> data)
    {
        _builder.WithData(data);
        return this;
    }

    public IDataSource Build() => _builder.Build();
}
