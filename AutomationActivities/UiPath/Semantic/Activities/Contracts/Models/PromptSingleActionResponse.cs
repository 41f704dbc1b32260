using System;
using System.Net.Http;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Contracts.Wingman;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Represents a single action to be used in the UI task exploration.
    /// </summary>
    public record PromptSingleActionResponse
    {
        /// <summary>
        /// Gets or initializes the type of the prompt action.
        /// </summary>
        public required PromptActionType ActionType { get; init; }

        /// <summary>
        /// Gets a value indicating whether the prompt action is executed successfully.
        /// </summary>
        public bool IsSuccessful => ExecutionException is null;

        /// <summary>
        /// Gets or initializes the Exception thrown during execution if any.
        /// This is set if execution fail.
        /// </summary>
        [JsonProperty]
        internal TelemetryException ExecutionException { get; init; }

        /// <summary>
        /// Gets or initializes the action representation of the input of wingman.
        /// This is set if the response is successful.
        /// </summary>
        [JsonProperty]
        internal PromptToActivitiesResult.RawAction InputAction { get; init; }

        /// <summary>
        /// Gets or initializes the action representation of the execution of wingman.
        /// This is set if the response is successful.
        /// </summary>
        [JsonProperty]
        internal IActivityData ExecutionActionData { get; init; }

        /// <summary>
        /// Gets or initializes the DOMElement representation the UI affected by the Wingman action.
        /// This is set if the response is successful and the node used as an input has a valid Selector attribute value.
        /// </summary>
        [JsonProperty]
        internal DOMElement DOMElement { get; init; }

        /// <summary>
        /// Gets or initializes the result of the execution of the action
        /// .
        /// For GetText actions the value is an instance of <see cref="T:UiPath.UIAutomationNext.Contracts.IGetTextResult" />
        /// For GetAttribute actions the value is the attribute value as string
        /// For all the remaining actions it is null.
        /// This is set if the response is successful.
        /// </summary>
        [JsonProperty]
        internal object ExecutionActionResult { get; init; }

        /// <summary>
        /// Gets or initializes the label assigned if specified in the prompt.
        /// </summary>
        public string Label { get; init; }

        /// <summary>
        /// Gets the output text of a <see cref="PromptActionType.GetText"/> prompt action.
        /// It can be of a string type or an <see cref="UiPath.UIAutomationNext.Contracts.IGetTextResult" /> type instance.
        /// </summary>
        [JsonProperty]
        public string OutputText => (ExecutionActionResult as IGetTextResult)?.Text ?? ExecutionActionResult as string;

        /// <inheritdoc />
        public override string ToString() => $"ActionType={ActionType}" + (ActionType == PromptActionType.GetText ? ", OutputText=" + OutputText : null);

        /// <summary>
        /// Represents an action returned with a None action type and IsSuccessful=True.
        /// </summary>
        public static PromptSingleActionResponse None { get; } = new() { ActionType = PromptActionType.None };
    }
}
