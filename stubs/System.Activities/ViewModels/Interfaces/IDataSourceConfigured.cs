// Stand-in for System.Activities.ViewModels.Interfaces.IDataSourceConfigured<T> of the design host: a
// data source whose naming is set, waiting for its items.
namespace System.Activities.ViewModels.Interfaces;

public interface IDataSourceConfigured<T>
{
    IDataSourceConfigured<T> WithLabel(Func<T, string> label);

    IDataSourceConfigured<T> WithDescription(Func<T, string> description);

    IDataSourceConfigured<T> WithTooltip(Func<T, string> tooltip);

    IDataSourceConfigured<T> WithData(IReadOnlyList<T> data);

    IDataSourceConfig GetCurrentConfig();

    IDataSource Build();
}
