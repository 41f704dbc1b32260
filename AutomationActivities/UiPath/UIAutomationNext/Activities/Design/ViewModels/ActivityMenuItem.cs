/*
 * Wraps a MenuAction and exposes its id, text, URL, visibility, enabled state and metadata entries
 * as read-write properties. A click on the action is forwarded to the Clicked delegate. The
 * implicit conversion returns the wrapped action held in _action, so the wrapper can be passed
 * wherever a MenuAction is expected.
 */
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using System.Activities.ViewModels;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

internal class ActivityMenuItem
{
    private readonly MenuAction _action;

    public ActivityMenuItem(string id, string displayName)
    {
        // The handler reads Clicked only when the action fires, so a delegate assigned after
        // construction is still called, and a click does nothing while Clicked is null.
        _action = new MenuAction
        {
            Id = id,
            DisplayName = displayName,
            Handler = _ => Clicked?.Invoke(this),
            Metadata =
            {
                { "visible", "true" },
                { "enabled", "true" }
            }
        };
    }

    public string Id => _action.Id;

    /// <summary>
    /// Reads and writes go straight to the action's metadata, under the same keys that MaterialIcon
    /// and SvgIcon use.
    /// </summary>
    public string this[string key]
    {
        get => _action.Metadata[key];
        set => _action.Metadata[key] = value;
    }

    public string Url
    {
        get => _action.Url;
        set => _action.Url = value;
    }

    public string Text
    {
        get => _action.DisplayName;
        set => _action.DisplayName = value;
    }

    public bool IsVisible
    {
        get => _action.IsVisible;
        set => _action.IsVisible = value;
    }

    public bool IsEnabled
    {
        get => _action.IsEnabled;
        set => _action.IsEnabled = value;
    }

    public string MaterialIcon
    {
        get => _action.Metadata["materialIconName"];
        set => _action.Metadata["materialIconName"] = value;
    }

    public string SvgIcon
    {
        get => _action.Metadata["svgIcon"];
        set => _action.Metadata["svgIcon"] = value;
    }

    public ActivityMenuItemClick Clicked { get; set; }

    public static implicit operator MenuAction(ActivityMenuItem item)
    {
        return item._action;
    }
}
