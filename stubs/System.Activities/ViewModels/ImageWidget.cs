// Stand-in for System.Activities.ViewModels.ImageWidget of the design host: a property drawn as an
// image, inline or in its own view.
namespace System.Activities.ViewModels;

public class ImageWidget : DefaultWidget
{
    public static ImageWidget Inline { get; } = new() { Type = "Image", IsExternal = false };

    public static ImageWidget External { get; } = new() { Type = "Image", IsExternal = true };

    public bool IsExternal { get; private set; }
}
