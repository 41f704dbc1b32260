/*
 * Extends the AI robot client contract with a method that receives the project identifier as a
 * string.
 */
using UiPath.Studio.Activities.Api.AiRobot;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.Implementation
{
    internal interface IRecoveryPanelImpl : IAiRobotClient
    {
        void SetProjectId(string projectId);
    }
}
