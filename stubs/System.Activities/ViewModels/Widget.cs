// Stand-in for System.Activities.ViewModels.Widget of the design host: how a property is drawn.
namespace System.Activities.ViewModels;

public abstract class Widget
{
    public string Type { get; set; }

    public Dictionary<string, string> Metadata { get; } = new();
}
