using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Contains data that is used as entry for the UI exploration capabilities.
    /// </summary>
    public record PromptToActionRequest
    {
        /// <summary>
        /// Gets or initializes the node that will be used for exploring the UI.
        /// </summary>
        public IUiNodeX Node { get; init; }

        /// <summary>
        /// Gets or initializes the consumer, it can be the calling activity or another system identifier.
        /// This value should be crafted for telemetry purposes.
        /// </summary>
        public string Consumer { get; init; }

        /// <summary>
        /// Gets or initializes the flag indicating whether to enable highlights while using the InteractionMode InteractiveUI mode.
        /// Default is false.
        /// </summary>
        public bool EnableHighlights { get; init; } = false;

        /// <summary>
        /// Gets or initializes the mode to be used after predicting the action.
        /// Default is <see cref="NInteractionMode.Simulated" />
        /// </summary>
        public NInteractionMode InteractionMode { get; init; } = NInteractionMode.Simulated;

        /// <summary>
        /// Gets or initializes an array containing all prompts.
        /// These will be evaluated one by one in the order they were added into the array."
        /// Some action types might require a parameter. Actions that need parameters are: LaunchNewBrowser, Fill, FillEmpty, SetFileInput, and AddItem.
        /// Default is null.
        /// </summary>
        public PromptEntry[] Prompts { get; init; }

        /// <summary>
        /// Gets or initializes the flag indicating whether to continue running the next prompt if an error occurs on a prompt.
        /// Default is false.
        /// </summary>
        public bool IsContinueOnErrorEnabled { get; init; } = false;

        /// <summary>
        /// Gets or initializes Logger. Internal use only.
        /// </summary>
        internal ILogger Logger { get; init; }

        /// <summary>
        /// Gets the log level of the current scope. Internal use only.
        /// </summary>
        internal RuntimeLogLevel LogLevel { get; init; }

        /// <summary>
        /// Custom config for UI tasks (internal use only).
        /// </summary>
        internal UITaskCustomConfig CustomConfig { get; init; }
    }
}
