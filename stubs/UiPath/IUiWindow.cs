// Stand-in for the native automation driver's IUiWindow COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface IUiWindow
    {
    }
}
