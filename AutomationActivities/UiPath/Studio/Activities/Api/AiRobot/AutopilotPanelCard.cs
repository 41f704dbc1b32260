using System;
using System.Threading.Tasks;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.AiRobot;

/// <summary>
/// The class that contains data for an autopilot panel card.
/// </summary>
[FeatureRequirement("AutopilotPanelV1")]
public sealed class AutopilotPanelCard
{
    /// <summary>
    /// Gets or sets the card title.
    /// </summary>
    public string Title { get; set; } = "Card title";

    /// <summary>
    /// Gets or sets the card description.
    /// </summary>
    public string Description { get; set; } = "Card description";

    /// <summary>
    /// Gets or sets the action button display name.
    /// </summary>
    public string ActionDisplayName { get; set; }

    /// <summary>
    /// Gets or sets the card action.
    /// </summary>
    public Func<Task> Action { get; set; }
}
