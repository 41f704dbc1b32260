// Stand-in for System.Activities.ViewModels.Interfaces.IIndicateTargetHandler of the design host:
// the service of a target widget that the host asks to indicate its target.
namespace System.Activities.ViewModels.Interfaces;

public interface IIndicateTargetHandler
{
    Task IndicateTarget();
}
