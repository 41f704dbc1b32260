/*
 * Answers every initialization query with a fixed result: already initialized, platform compatible
 * and no browser type, so no setup work ever runs.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformDesktop.Services
{
    internal class InitializationService : IInitializationService
    {
        public NBrowserType BrowserType => NBrowserType.None;

        public bool IsInitialized => true;

        /// <summary>
        /// Returns an already completed task holding the same Compatible value that
        /// GetInitializationResult gives synchronously, so both paths agree.
        /// </summary>
        public Task<InitializationResult> InitializeAsync()
        {
            return Task.FromResult(InitializationResult.Compatible);
        }

        public InitializationResult GetInitializationResult()
        {
            return InitializationResult.Compatible;
        }

        public bool IsCompatiblePlatform()
        {
            return true;
        }
    }
}
