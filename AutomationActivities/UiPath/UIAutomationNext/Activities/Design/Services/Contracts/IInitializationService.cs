/*
 * Contract for a design-time initialization service. It exposes the browser type, an initialized
 * flag and the log level, runs initialization asynchronously, and has a separate step to run after
 * driver initialization.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IInitializationService
    {
        NBrowserType BrowserType { get; }
        bool IsInitialized { get; }
        LogLevel LogLevel { get; }

        Task<InitializationResult> InitializeAsync();
        InitializationResult GetInitializationResult();
        bool IsCompatiblePlatform();

        Task PostDriverInitializationAsync();
    }
}
