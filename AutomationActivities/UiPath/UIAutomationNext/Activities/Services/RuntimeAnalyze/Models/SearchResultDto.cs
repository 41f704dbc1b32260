using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

/// <summary>
/// Search outcome for one target; Anchors nest the same shape, so the result forms a tree.
/// </summary>
internal class SearchResultDto
{
    /// <summary>
    /// Method's target's information
    /// </summary>
    public TargetDto Target { get; set; }

    /// <summary>
    /// All the matches pass by recovery
    /// </summary>
    public IList<TargetSearchResultDto> Matches { get; set; }

    /// <summary>
    /// Anchors in the target, only recorded when anchors are found and can be used by the target
    /// </summary>
    public IList<SearchResultDto> Anchors { get; set; }
    
    /// <summary>
    /// Target has been found, but not visible, either offscreen or (if configured) behind another window on same monitor
    /// </summary>
    public bool IsTargetFoundButNotVisible { get; set; }
}


internal class TargetSearchResultDto
{
    /// <summary>
    /// Written as the enum name rather than its number in JSON.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public TargetSearchSteps SearchStep { get; set; }

    public RectangleDto Region { get; set; }

    public double Score { get; set; }

    public double Priority { get; set; }
}

/// <summary>
/// Extends search results with selector
/// Left in the enhancement step, used for targets that are matched by Robot
/// </summary>
internal class TargetSelectorSearchResultDto : TargetSearchResultDto
{
    public string Selector { get; set; }
}
