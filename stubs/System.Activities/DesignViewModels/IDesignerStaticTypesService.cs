// Stand-in for System.Activities.DesignViewModels.IDesignerStaticTypesService of the design host:
// the service that makes the workflow use a type that is already compiled.
using System.Threading.Tasks;

namespace System.Activities.DesignViewModels;

public interface IDesignerStaticTypesService
{
    Task UseTypeAsync(Type type);
}
