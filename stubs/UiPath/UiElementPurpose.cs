// Stand-in for the native automation driver's UiElementPurpose enumeration (the driver's COM type library is not here).
namespace UiPath
{
    public enum UiElementPurpose
    {
    }
}
