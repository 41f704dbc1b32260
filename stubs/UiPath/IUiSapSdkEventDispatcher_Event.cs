// Stand-in for the native automation driver's source of SAP SDK events (the driver's type library is not here).
namespace UiPath
{
    public interface IUiSapSdkEventDispatcher_Event
    {
        event Action<UiSapSdkEvent> OnSapSdkEvent;
    }
}
