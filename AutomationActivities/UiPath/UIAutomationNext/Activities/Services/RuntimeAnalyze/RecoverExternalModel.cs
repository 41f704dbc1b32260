/*
 * Describes recoveries reported from outside as JSON: each item pairs a detection id with the
 * recovery type applied.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal record RecoverExternalItem : IEquatable<RecoverExternalItem>
{
    public required string DetectionId { get; init; }

    /// <summary>
    /// Json.NET reads and writes this enum as its member name instead of a number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public InterferenceRecoverType RecoverType { get; set; }
}

internal class RecoveredExternally
{
    public RecoverExternalItem[] Recoveries { get; init; }
}
