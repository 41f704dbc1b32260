// Stand-in for the native automation driver's UiInjectJsExecutionWorld enumeration (the driver's COM type library is not here).
namespace UiPath
{
    public enum UiInjectJsExecutionWorld
    {
        ExtensionWorld,
        MainWorld
    }
}
