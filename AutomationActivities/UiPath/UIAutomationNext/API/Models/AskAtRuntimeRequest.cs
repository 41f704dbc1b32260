using System;
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Asks the user to indicate, while the robot runs, the element or application that an activity did not find.
/// </summary>
public class AskAtRuntimeRequest : BaseRequestPayload
{
    public SelectionActivityType ActivityType { get; set; }

    public string ActivityDisplayName { get; set; }

    public string ParentActivityDisplayName { get; set; }

    public string DesignTimeImage { get; set; }

    public InferredElement InferredElement { get; set; }

    public bool IsReportAvailable { get; set; }

    public Type ActivitySystemType { get; set; }

    public Rectangle? TargetAppPosition { get; set; }

    public bool IsApplicationCard { get; set; }

    public bool IsBrowser { get; set; }

    public bool IsScreenshotEnabled { get; set; }
}
