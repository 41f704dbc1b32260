/*
 * Gathers everything needed to indicate a target at runtime: the runtime context and target, an
 * optional design-time image, inferred target, exception and app position, a report flag, and a
 * reply callback.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.API.Enums;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal class IndicateAtRuntimeRequest
{
    public required IRuntimeContext RuntimeContext { get; init; }

    public required ITargetAnchorable Target { get; init; }

    public string? DesignTimeImage { get; set; }

    public InferredTarget? InferredTarget { get; set; }

    public Exception? Exception { get; init; }

    public bool IsReportAvailable { get; set; }

    /// <summary>
    /// ReplyProcessFunc and ActivitySystemType start as null and are not required, so callers must
    /// assign them before use.
    /// </summary>
    public Func<IReplyRequest, Task<object>> ReplyProcessFunc { get; set; } = null!;

    public Type ActivitySystemType { get; set; } = null!;

    public Rectangle? TargetAppPosition { get; set; }
}
