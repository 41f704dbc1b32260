namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// A message that the robot asks the design host to show to the user.
/// </summary>
public class ShowMessageRequest
{
}
