// Stand-in for the native automation driver's UiSearchResult COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface UiSearchResult
    {
    }
}
