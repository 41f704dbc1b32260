// Stand-in for the native automation driver's UiMouseButton enumeration (the driver's COM type library is not here).
namespace UiPath
{
    public enum UiMouseButton
    {
    }
}
