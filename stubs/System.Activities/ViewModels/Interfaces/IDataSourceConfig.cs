// Stand-in for System.Activities.ViewModels.Interfaces.IDataSourceConfig of the design host: how
// the items of a data source are named, without the items.
namespace System.Activities.ViewModels.Interfaces;

public interface IDataSourceConfig
{
    string GetId(object item);

    string GetLabel(object item);
}
