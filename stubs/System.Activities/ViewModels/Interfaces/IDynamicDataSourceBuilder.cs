// Stand-in for System.Activities.ViewModels.Interfaces.IDynamicDataSourceBuilder of the design host:
// a data source that the host queries page by page as the user searches.
namespace System.Activities.ViewModels.Interfaces;

public interface IDynamicDataSourceBuilder
{
    bool SupportsFeature(string feature);

    IDataSourceConfig GetCurrentConfig();

    ValueTask<IDataSource> GetDynamicDataSourceAsync(string searchText, int limit, int skip, CancellationToken ct = default);

    ValueTask<IDataSource> GetDynamicDataSourceAsync(string searchText, int limit, CancellationToken ct = default);

    ValueTask<object> FindSelection(string[] values);
}
