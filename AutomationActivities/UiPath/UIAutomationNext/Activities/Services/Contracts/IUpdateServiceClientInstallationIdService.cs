namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

/// <summary>
/// The installation id of the machine that the update service client reports.
/// </summary>
internal interface IUpdateServiceClientInstallationIdService
{
}
