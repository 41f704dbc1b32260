/*
 * A no-op initialization service that reports itself as initialized and compatible, with no
 * browser type and a log level of None.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class DefaultInitializationService : IInitializationService
{
    public NBrowserType BrowserType { get; } = NBrowserType.None;
    public bool IsInitialized => true;
    public LogLevel LogLevel => LogLevel.None;

    /// <summary>
    /// Returns an already completed task, so awaiting callers continue at once with no driver
    /// setup.
    /// </summary>
    public Task<InitializationResult> InitializeAsync()
    {
        return Task.FromResult(InitializationResult.Compatible);
    }

    public InitializationResult GetInitializationResult()
    {
        return InitializationResult.Compatible;
    }

    public bool IsCompatiblePlatform() => true;

    public Task PostDriverInitializationAsync()
    {
        return Task.CompletedTask;
    }
}
