using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// What the user chose when asked at run time about an element or an application that was not
/// found, and what was indicated for it.
/// </summary>
public class AskAtRuntimeResponse
{
    public AskAtRuntimeOption Option { get; set; }

    /// <summary>The element indicated for the target; null unless the selector is updated.</summary>
    public IndicatedTargetDto Target { get; set; }

    /// <summary>The window indicated for the application; null unless a new selector is given.</summary>
    public TargetAppDto TargetApp { get; set; }
}
