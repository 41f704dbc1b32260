// Stand-in for the native automation driver's UiClickType enumeration (the driver's COM type library is not here).
namespace UiPath
{
    public enum UiClickType
    {
    }
}
