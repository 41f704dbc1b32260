// Stand-in for System.Activities.DesignViewModels.DataSourceEnumOrder of the design host: the order
// in which enum values are offered; the project asks only for the default one.
namespace System.Activities.DesignViewModels;

public enum DataSourceEnumOrder
{
}
