// Stand-in for System.Activities.DesignViewModels.IDesignServices of the design host: the services
// that the host hands to an activity's view model.
namespace System.Activities.DesignViewModels;

public interface IDesignServices
{
    T GetService<T>() where T : class;
}
