/*
 * Records carrying the data for a prompt-to-activities request: page URL and title, the prompt, an
 * image, model name, DOM elements, input and output variable names, and the earlier steps. Each
 * PreviousStepData keeps the raw actions of an earlier result. CleanActions filters them by action
 * id, and ToJObject serializes them, which ToString reuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using JP = Newtonsoft.Json.Linq.JProperty;
using JO = Newtonsoft.Json.Linq.JObject;

using UiPath.Semantic.Activities.Contracts.Models;

namespace UiPath.Semantic.Activities.Contracts.Wingman;

public record PromptToActivitiesRequest
{
    public string Consumer { get; init; }
    /// <summary>
    /// Settable rather than init-only, and it defaults to an empty array so callers can enumerate
    /// it without a null check.
    /// </summary>
    public PreviousStepData[] PreviousSteps { get; set; } = Array.Empty<PreviousStepData>();
    public string Url { get; init; }
    public string PageTitle { get; init; }
    public string Prompt { get; init; }
    public string Image { get; init; }
    public string ModelName { get; init; }
    public Guid? PromptId { get; init; }
    public DOMElement[] Dom { get; init; }
    public string[] InputVariables { get; init; } = Array.Empty<string>();
    public string[] OutputVariables { get; init; } = Array.Empty<string>();
}

public record PreviousStepData
{
    /// <summary>
    /// Settable so that CleanActions can replace the array after construction.
    /// </summary>
    public PromptToActivitiesResult.RawAction[] Actions { get; set; }
    public string Url { get; init; }
    public string Title { get; init; }
    public string Description { get; init; }
    /// <summary>
    /// Keeps only the actions whose ActionId is in the given set, preserving their order. Actions
    /// must be non-null when this is called.
    /// </summary>
    public void CleanActions(ISet<Guid> existingActionIds)
    {
        Actions = Actions.Where(a => existingActionIds.Contains(a.ActionId)).ToArray();
    }
    /// <summary>
    /// Emits only each action's Action payload under lowercase keys; the action ids are left out.
    /// </summary>
    public JObject ToJObject() => new()
    {
        ["actions"] = new JArray(Actions.Select(a => a.Action)),
        ["url"] = Url,
        ["title"] = Title,
        ["description"] = Description
    };
    public override string ToString() => ToJObject().ToString();
}
