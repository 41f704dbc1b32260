// Stand-in for the native automation driver's IUiNodeEvents_Event COM event interface (the driver's
// type library is not here).
namespace UiPath
{
    public interface IUiNodeEvents_Event
    {
        event IUiNodeEvents_CancelEventHandler Cancel;
    }
}
