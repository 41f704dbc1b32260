/*
 * Builds designer dropdown data sources for enum-typed properties and in-arguments from an
 * explicit list of enum values. Both extension methods label each item with its display name,
 * falling back to ToString(), and use its description as tooltip and description text. The
 * in-argument version also converts between a chosen value and a literal InArgument.
 */
using System.Activities.DesignViewModels;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Design.Extensions;


namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.DataSources
{
    public static class EnumDataSourceBuild
    {
        public static void SetupDataSource<TEnum>(this DesignProperty<TEnum> depProp, params TEnum[] items) where TEnum : struct, System.Enum
        {
            var configData = DataSourceBuilder<TEnum>.WithId(x => x.ToString())
                .WithLabel(x => (x.GetDisplayName() ?? x.ToString()))
                .WithTooltip(x => x.GetDescription())
                .WithDescription(x => x.GetDescription())
                .WithData(items.AsReadOnlyList())
                .Build();

            depProp.DataSource = configData;
        }

        public static void SetupDataSource<TEnum>(this DesignInArgument<TEnum> depProp, params TEnum[] items) where TEnum : struct, System.Enum
        {
            // When converting back, an argument whose value TryGetInArgumentValue cannot read maps
            // to default(TEnum), the enum's zero value. Only the passed items appear, so calling
            // with none gives an empty list.
            var configData = EnumDataSourceBuilder<TEnum>.Configure(default(DataSourceEnumOrder), x => (x.GetDisplayName() ?? x.ToString()))
                .WithDescription(x => x.GetDescription())
                .WithTooltip(x => x.GetDescription())
                .WithSingleItemConverter(i => new System.Activities.InArgument<TEnum>(new System.Activities.Expressions.Literal<TEnum>(i)),
                    v => v.TryGetInArgumentValue(out var value) ? value : default)
                .WithData(items.AsReadOnlyList())
                .Build();

            depProp.DataSource = configData;
        }
    }
}
