// Stand-in for System.Activities.ViewModels.TextBlockWidget of the design host: a property drawn as
// text, at an info or warning level.
namespace System.Activities.ViewModels;

public class TextBlockWidget : Widget
{
    public TextBlockWidget() => Type = "TextBlock";

    public bool Multiline { get; set; }

    public string Level { get; set; }
}
