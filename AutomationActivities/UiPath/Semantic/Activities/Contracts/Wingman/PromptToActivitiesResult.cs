using System;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Contracts.Models;

namespace UiPath.Semantic.Activities.Contracts.Wingman;

/// <summary>
/// The actions generated for one step of a prompt: what the step does, its actions, whether it is
/// the last step, or the error that stopped the generation.
/// </summary>
public record PromptToActivitiesResult
{
    public string StepDescription { get; init; }

    public StepAction[] StepActions { get; init; } = Array.Empty<StepAction>();

    public bool IsFinal { get; init; }

    public string ErrorMessage { get; init; }

    public bool IsError => ErrorMessage != null;

    /// <summary>
    /// An action as the service sent it, under an id that tells it apart in later requests.
    /// </summary>
    public record RawAction(Guid ActionId, JObject Action);

    /// <summary>
    /// One generated action, read from its raw form ("method_type", "element_id", "description",
    /// "default_value"), with the outcome of carrying it out.
    /// </summary>
    public class StepAction
    {
        public StepAction(RawAction rawAction)
        {
            RawAction = rawAction;
        }

        public RawAction RawAction { get; }

        public string ActionName => Get("method_type");

        public PromptActionType ActionType =>
            Enum.TryParse<PromptActionType>(ActionName?.Replace("_", string.Empty), true, out var type) ? type : PromptActionType.None;

        public string Description => Get("description");

        public int? ElementId => int.TryParse(Get("element_id"), out var id) ? id : null;

        /// <summary>
        /// The value to enter, without one pair of enclosing single quotes.
        /// </summary>
        public string DefaultValue => Get("default_value") is { Length: >= 2 } value && value.StartsWith("'") && value.EndsWith("'")
            ? value.Substring(1, value.Length - 2)
            : Get("default_value");

        public bool IsFinish => ActionType == PromptActionType.Finish;

        public string Result { get; set; }

        public string ExecutionErrorMessage { get; set; }

        private string Get(string key) => RawAction?.Action?[key]?.Type is JTokenType.Null or null ? null : RawAction.Action[key].ToString();
    }
}
