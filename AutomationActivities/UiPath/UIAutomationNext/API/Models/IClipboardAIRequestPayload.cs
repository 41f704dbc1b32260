namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// A request that the Clipboard AI process makes to the robot.
/// </summary>
public interface IClipboardAIRequestPayload
{
}
