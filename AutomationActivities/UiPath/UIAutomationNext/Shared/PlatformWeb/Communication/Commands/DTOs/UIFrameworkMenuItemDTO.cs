using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands.DTOs;

/// <summary>
/// Menu entry for choosing a UI framework strategy in the web editor.
/// </summary>
public class UIFrameworkMenuItemDTO
{
    /// <summary>
    /// The name of the menu item, which will be displayed in the tool UX.
    /// </summary>
    public string Name { get; init; }

    /// <summary>
    /// Serialized by enum name, so the web side must match the SelectorStrategy member names.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public SelectorStrategy Value { get; init; }

    public string AutomationId { get; init; }
    public string ToolTip { get; init; }
    public bool IsChecked { get; init; }
}
