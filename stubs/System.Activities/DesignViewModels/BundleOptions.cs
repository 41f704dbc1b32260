// Stand-in for System.Activities.DesignViewModels.BundleOptions of the design host: which bundle of
// custom types to use, and how to build it when the host has none under that name.
using System.Threading.Tasks;

namespace System.Activities.DesignViewModels;

public class BundleOptions
{
    public string BundleName { get; set; }

    public string Hash { get; set; }

    public Func<Task<EntitiesBundle>> CreateBundle { get; set; }
}
