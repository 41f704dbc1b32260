// Stand-in for System.Activities.DesignViewModels.IDesignerCustomTypesService of the design host:
// the service that builds types at design time from an entities bundle and hands them to the
// workflow, by name.
using System.Threading.Tasks;

namespace System.Activities.DesignViewModels;

public interface IDesignerCustomTypesService
{
    Task UseCustomTypeAsync(string typeName, BundleOptions options);

    bool TryGetExistingCustomType(string typeName, BundleOptions options, out Type customType);
}
