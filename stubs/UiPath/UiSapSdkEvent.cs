// Stand-in for the native automation driver's SAP SDK event (the driver's type library is not here):
// carries the SAP SDK log lines that the driver collected.
namespace UiPath
{
    public interface UiSapSdkEvent
    {
        string[] GetSapSdkLogs();
    }
}
