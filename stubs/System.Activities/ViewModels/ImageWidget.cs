// Stand-in for System.Activities.ViewModels.ImageWidget of the design host: a property drawn as an
// image, inline or in its own view.
namespace System.Activities.ViewModels;

public class ImageWidget : DefaultWidget
{
    /// <summary>How the widget shows its value; its lower-case name stands in the "Mode" metadata.</summary>
    public enum Mode
    {
        placeholder,
        inline,
        external
    }

    public static ImageWidget Inline { get; } = Create(false);

    public static ImageWidget External { get; } = Create(true);

    public bool IsExternal { get; private set; }

    private static ImageWidget Create(bool isExternal)
    {
        var widget = new ImageWidget { Type = "Image", IsExternal = isExternal };
        widget.Metadata["Mode"] = (isExternal ? Mode.external : Mode.inline).ToString();
        return widget;
    }
}
