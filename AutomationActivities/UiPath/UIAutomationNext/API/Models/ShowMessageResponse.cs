namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The design host's answer to a <see cref="ShowMessageRequest"/>.
/// </summary>
public class ShowMessageResponse
{
}
