// Stand-in for System.Activities.DesignViewModels.IDesignerPropertiesViewModel of the design host:
// a view model whose properties the host shows.
namespace System.Activities.DesignViewModels;

public interface IDesignerPropertiesViewModel
{
}
