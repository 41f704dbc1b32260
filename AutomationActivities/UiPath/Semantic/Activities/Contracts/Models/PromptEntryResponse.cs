namespace UiPath.Semantic.Activities.Contracts.Models;



/// <summary>
/// Represents a response to a prompt entry.
/// </summary>
public record PromptEntryResponse
{
    /// <summary>
    /// Gets or initializes the prompt entry.
    /// </summary>
    public PromptEntry Prompt { get; init; }

    /// <summary>
    /// Gets or initializes the iterations of the prompt entry response.
    /// </summary>
    public PromptEntryIterationResponse[] Iterations { get; init; }
}
