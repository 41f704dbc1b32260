// Stand-in for the native automation driver's UiRegion COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface UiRegion
    {
    }
}
