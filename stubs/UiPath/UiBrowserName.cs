// Stand-in for the native automation driver's UiBrowserName enumeration (the driver's COM type library is not here).
namespace UiPath
{
    public enum UiBrowserName
    {
    }
}
