using System;
using System.Runtime.CompilerServices;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Object containing data to be used for interacting/exploring the UI.
    /// </summary>
    public class PromptEntry
    {
        /// <summary>
        /// Gets or initializes the prompt used as action for the UI automation task.
        /// By default, the action type is evaluated from the prompt value
        /// Some action types might require a parameter. Actions that need parameters are: LaunchNewBrowser, Fill, FillEmpty, SetFileInput, and AddItem.
        /// Default is null.
        /// </summary>
        public string Prompt { get; init; }

        /// <summary>
        /// Gets or initializes the unique identifier of the prompt used as an action for the UI task automation.
        /// Specifying this field will ignore any value set in <see cref="PromptEntry.Prompt" />.
        /// Some action types might require a parameter. Actions that need parameters are:
        /// LaunchNewBrowser, Fill, FillEmpty, SetFileInput, and AddItem.
        /// Default is null.
        /// </summary>
        public Guid? PromptId { get; init; }

        /// <summary>
        /// Gets or initializes the parameter used by the actions that need a parameter to run.
        /// Actions that need parameter to run are: LaunchNewBrowser, Fill, FillEmpty, SetFileInput, and AddItem.
        /// Default is null.
        /// </summary>
        public object Parameter { get; init; }

        /// <summary>
        /// Gets or init the action that will be executed on the provided element.
        /// It ignores any prediction from the semantic UI Explorer.
        /// If the action needs a parameter, it will be taken from <see cref="PromptEntry.Parameter" /> field.
        /// This field should not be explicitly set from user code.
        /// Default is <see cref="PromptActionType.None" />
        /// </summary>
        public PromptActionType Action { get; init; } = PromptActionType.None;

        /// <summary>
        /// If an instruction should be executed until failure if possible. This applies for <see cref="PromptActionType.Click"/>, <see cref="PromptActionType.HoverMouse"/> and to <see cref="PromptActionType.Scroll"/> actions.
        /// Default is false.
        /// </summary>
        public bool EnableLoopExecution { get; init; } = false;
    }
}
