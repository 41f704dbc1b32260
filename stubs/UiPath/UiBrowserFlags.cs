// Stand-in for the native automation driver's UiBrowserFlags enumeration (the driver's COM type library is not here).
namespace UiPath
{
    public enum UiBrowserFlags
    {
        UI_BROWSER_NO_FLAGS
    }
}
