/*
 * Wraps a MenuAction so callers change it through typed properties, an indexer over its Metadata
 * and a Clicked callback.
 */
using System.Activities.ViewModels;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

internal class MenuItem
{
    private readonly MenuAction _action;
    public MenuItem(string id, string displayName)
    {
        // New items start with "visible" and "enabled" metadata set to "true".
        _action = new MenuAction
        {
            Id = id,
            DisplayName = displayName,
            Handler = (menuAction) => Clicked?.Invoke(this),
            Metadata = { { "visible", "true" }, { "enabled", "true" } }
        };
    }

    public string Id => _action.Id;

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

    /// <summary>
    /// Icons are kept in Metadata under fixed keys, so they match the indexer with
    /// "materialIconName" or "svgIcon".
    /// </summary>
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

    public MenuItemClick Clicked { get; set; }

    /// <summary>
    /// Returns the wrapped action itself, letting a MenuItem be passed wherever a MenuAction is
    /// expected.
    /// </summary>
    public static implicit operator MenuAction(MenuItem item) => item._action;
}
