// Stand-in for System.Activities.ViewModels.Interfaces.IDataSource of the design host: the items
// that a property offers to pick from.
namespace System.Activities.ViewModels.Interfaces;

public interface IDataSource
{
    IReadOnlyList<object> Items { get; }

    string GetId(object item);

    string GetLabel(object item);
}
