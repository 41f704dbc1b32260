// Stand-in for the native automation driver's IUiAncestryInfoResult COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface IUiAncestryInfoResult
    {
    }
}
