// Stand-in for System.Activities.DesignViewModels.IViewModelDispatcher of the design host: runs a
// change of the view model on the host's thread.
namespace System.Activities.DesignViewModels;

public interface IViewModelDispatcher
{
    void Invoke(Action mutation);
}
