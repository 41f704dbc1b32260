// Stand-in for the native automation driver's UiRegion COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface UiRegion
    {
        int x { get; set; }

        int y { get; set; }

        int width { get; set; }

        int height { get; set; }
    }
}
