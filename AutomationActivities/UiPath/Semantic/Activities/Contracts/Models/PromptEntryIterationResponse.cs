namespace UiPath.Semantic.Activities.Contracts.Models;

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Models;

/// <summary>
/// Represents a response from a prompt entry iteration.
/// </summary>
public record PromptEntryIterationResponse
{
    /// <summary>
    /// Gets or initializes the loop iteration of the prompt entry.
    /// </summary>
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public int LoopIteration { get; init; }

    /// <summary>
    /// Gets or initializes the start time of the prompt entry iteration.
    /// </summary>
    public DateTime StartTime { get; init; }

    /// <summary>
    /// Gets or initializes the end time of the prompt entry iteration.
    /// </summary>
    public DateTime EndTime { get; init; }

    /// <summary>
    /// Gets or initializes the actions performed in the prompt entry iteration.
    /// </summary>
    public IReadOnlyCollection<PromptSingleActionResponse> Actions { get; init; }

    /// <summary>
    /// Gets or initializes the image in base64 format associated with the prompt entry iteration.
    /// </summary>
    public string ImageBase64 { get; init; }

    /// <summary>
    /// Gets or initializes the URL associated with the prompt entry iteration.
    /// </summary>
    public string Url { get; init; }

    /// <summary>
    /// Gets or initializes the title associated with the prompt entry iteration.
    /// </summary>
    public string Title { get; init; }

    /// <summary>
    /// Gets or initializes the telemetry exception of the prompt entry iteration.
    /// </summary>
    [JsonProperty]
    internal TelemetryException ExecutionException { get; init; }
}
