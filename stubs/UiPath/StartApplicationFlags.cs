// Stand-in for the native automation driver's StartApplicationFlags enumeration (the driver's COM
// type library is not here).
namespace UiPath
{
    public enum StartApplicationFlags
    {
        None,
        HasArguments
    }
}
