/*
 * Opens a target application asynchronously and reports the outcome as a bool.
 * skipUserConfirmation defaults to false.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IOpenApplicationService : IService
{
    Task<bool> OpenAsync(ITargetApp targetApp, CancellationToken token, bool skipUserConfirmation = false);
}
