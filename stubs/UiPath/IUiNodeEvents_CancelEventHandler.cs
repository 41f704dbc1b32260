// Stand-in for the native automation driver's IUiNodeEvents_CancelEventHandler COM event delegate
// (the driver's type library is not here): raised when the user cancels a driver operation.
namespace UiPath
{
    public delegate void IUiNodeEvents_CancelEventHandler();
}
