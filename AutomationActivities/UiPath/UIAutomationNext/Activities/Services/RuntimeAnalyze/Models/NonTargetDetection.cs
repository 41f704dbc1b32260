/*
 * Defines the detection types that analyzers attach to an AnalysisInformation. DetectionBase gives
 * every detection a fresh GUID Id and a back-reference to that parent. NonTargetDetection and its
 * subclasses describe conditions other than a target match. Several subclasses add no members, so
 * their meaning lies only in the CLR type.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class DetectionBase
{
    public string Id { get; set; } = Guid.NewGuid().ToString();

    /// <summary>
    /// JsonIgnore keeps this back-reference out of the JSON, which would otherwise lead back into
    /// the parent's Detections list.
    /// </summary>
    [JsonIgnore]
    public AnalysisInformation Parent { get; set; }
}

internal class NonTargetDetection : DetectionBase
{
}

/// <summary>
/// These marker types carry only the inherited Id; with Newtonsoft's default settings no type name
/// is written, so they serialize identically.
/// </summary>
internal class WaitForPageLoadDetection : NonTargetDetection
{
}

internal class ApplicationIsMinimizedDetection : NonTargetDetection
{
}

internal class TargetAnchorableDtoNode
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public TargetAnchorableDto Target { get; init; }

    /// <summary>
    /// The live node is runtime-only; only the DTO in Target reaches the JSON.
    /// </summary>
    [JsonIgnore]
    public IUiNodeX Node { get; init; }
}

internal class PopupDetection : NonTargetDetection
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Image { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public TargetAnchorableDtoNode[] Targets { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    [JsonConverter(typeof(Extensions.PopupTargetInfoConverter))]
    public Activities.Services.RuntimeAnalyze.Contracts.Models.PopupTargetInfo PopupTarget { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public TargetAppDto WindowTarget { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public TargetAnchorableDto ClickTarget { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public RectangleDto Position { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public bool? ClosedWithEscKey { get; set; }
}

/// <summary>
/// Abstract with a protected constructor, so it is used only through subclasses. Popups has no JSON
/// attribute and is written even when null under default settings.
/// </summary>
internal abstract class AppOverDetection : NonTargetDetection
{
    protected AppOverDetection()
    {
    }

    public IList<AppOverDetectionPopup> Popups { get; set; }
}

internal class AppOverDetectionPopup
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public RectangleDto Position { get; set; }

    /// <summary>
    /// A nested PopupDetection, so each popup can carry the same image, targets and position data
    /// as a top-level popup detection.
    /// </summary>
    public PopupDetection AppElements { get; set; }

    public string ProcessPopupName { get; set; }

    [JsonIgnore]
    public IUiNodeX Node { get; set; }
}

internal class NormalAppOverDetection : AppOverDetection
{
}

internal class TopMostAppOverDetection : AppOverDetection
{
}

internal class SystemUWPAppOverDetection : AppOverDetection
{
}

internal class SapConfigurationDetection : NonTargetDetection
{
    public string ErrorMessage { get; set; }
}
