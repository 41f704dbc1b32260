/*
 * Holds Workday settings: data that matches elements by automation id to their element, date-time
 * and select types, plus selector strings for multi-select lists, their items and the active
 * popup. Each selector has a default that applies unless overwritten.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class WorkdayConfig
{
    public WorkdayMatchData[] MatchData { get; set; } = Array.Empty<WorkdayMatchData>();

    public string MultiSelectSelectionContainerSelector { get; set; } = "<webctrl tag='ul' data-automation-id='selectedItemList' />";

    public string MultiSelectItemSelector { get; set; } = "<webctrl tag='li' data-automation-id='menuItem' />";

    /// <summary>
    /// Matches items whose multi-select item type attribute fits the regex, so types 0 and 1 are
    /// both accepted.
    /// </summary>
    public string MultiSelectSelectableItemSelector { get; set; } =
        "<webctrl data-uxi-multiselectlistitem-type='[0|1]' matching:data-uxi-multiselectlistitem-type= 'regex' />";

    public string PopupSelector { get; set; } =
        "<webctrl data-automation-widget='wd-popup' data-automation-activepopup='true' />";

    /// <summary>
    /// Adds a busy descendant to the active popup selector, so it finds the popup only while it is
    /// loading.
    /// </summary>
    public string PopupLoadingSelector { get; set; } =
        "<webctrl data-automation-widget='wd-popup' data-automation-activepopup='true' /><webctrl aria-busy='true' />";
}

internal class WorkdayMatchData
{
    public string AutomationId { get; set; }

    public UIElementType ElementType { get; set; }

    public DateTimeType DateTimeType { get; set; }

    public DateTimeComponentType DateTimeComponentType { get; set; }

    public WorkdaySelectType SelectType { get; set; }
}

/// <summary>
/// Framework info carrying the Workday select type.
/// </summary>
public class WorkdayFrameworkInfo : IDOMFrameworkInfo
{
    public WorkdaySelectType SelectType { get; set; }
}
