using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.AiRobot;

/// <summary>
/// The studio's AI robot area, which shows the panels that activity packages register.
/// </summary>
[FeatureRequirement("AiRobotV1")]
public interface IAiRobotService
{
    /// <summary>
    /// Adds the client's panel to the AI robot area; the studio then loads its web view source and
    /// relays the panel's calls to the client.
    /// </summary>
    void RegisterAiRobotClient(IAiRobotClient client);
}
