using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Represents the set value options to be used on input fields.
    /// </summary>
    public class SetValueOptions
    {
        /// <summary>
        /// Gets or initializes the method used as input.
        /// </summary>
        public NInteractionMode? InputMethod { get; init; } = null;

        /// <summary>
        /// Gets or initializes a value indicating whether the set value should enforce to use standard input method.
        /// If enforced, the InputMethod will be ignored and the element will not be simulated.
        /// </summary>
        public bool EnforceStandardInput { get; init; } = false;

        /// <summary>
        /// Gets or initializes a value indicating whether the semantic value matching is enabled or not.
        /// </summary>
        public bool IsSemanticValueMatchingEnabled { get; init; } = true;

        /// <summary>
        /// Gets or initializes a value indicating whether it should clear the focus after input or not.
        /// Set to false to keep the focus when input is done.
        /// </summary>
        public bool EnableClearFocus { get; init; } = true;

        /// <summary>
        /// Gets the default instance of <see cref="SetValueOptions"/>.
        /// </summary>
        public static SetValueOptions Default { get; } = new();
    }
}
