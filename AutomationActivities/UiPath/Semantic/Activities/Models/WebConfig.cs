/*
 * Millisecond timeouts for loading and expanding dropdowns and for loading calendars, with
 * defaults used unless overwritten.
 */
namespace UiPath.Semantic.Activities.Models;
internal class WebConfig
{
    public int DropdownMaxLoadingTimeoutMs { get; set; } = 5000;
    public int DropdownMinLoadingTimeoutMs { get; set; } = 1000;
    public int DropdownMaxExpandTimeoutMs { get; set; } = 100;
    public int CalendarMaxLoadingTimeoutMs { get; set; } = 500;
    public int CalendarMinLoadingTimeoutMs { get; set; } = 200;
}
