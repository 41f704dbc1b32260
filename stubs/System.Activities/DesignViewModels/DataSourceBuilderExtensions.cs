// Stand-in for the design host's way of naming the item id on a new
// System.Activities.DesignViewModels.DataSourceBuilder<T>.
namespace System.Activities.DesignViewModels;

public static class DataSourceBuilderExtensions
{
    public static System.Activities.ViewModels.Interfaces.IDataSourceConfigured<T> WithId<T>(this DataSourceBuilder<T> builder, Func<T, string> id) => builder.SetId(id);
}
