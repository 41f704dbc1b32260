using System.Text.Json;
using System.Text.Json.Serialization;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Defines the returned value by the UI automation task.
    /// </summary>
    public class PromptToActionResponse
    {
        /// <summary>
        /// Gets or initializes the prompt responses that contains the output of each execution,
        /// </summary>
        public PromptEntryResponse[] PromptResponses { get; init; }
    }
}
