// Stand-in for System.Activities.ViewModels.MenuAction of the design host: an entry of a property's
// menu, and the handler the host runs when it is clicked.
namespace System.Activities.ViewModels;

public class MenuAction
{
    public string Id { get; set; }

    public string DisplayName { get; set; }

    public string Url { get; set; }

    public bool IsVisible { get; set; } = true;

    public bool IsEnabled { get; set; } = true;

    public Action<MenuAction> Handler { get; set; }

    public Dictionary<string, string> Metadata { get; } = new();
}
