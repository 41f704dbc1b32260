namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Messages;

/// <summary>
/// Marks a message that the serverless channel carries.
/// </summary>
internal interface IBaseMessage
{
}
