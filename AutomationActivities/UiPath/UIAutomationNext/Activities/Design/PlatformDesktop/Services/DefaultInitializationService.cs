/*
 * Stands in for browser initialization when no browser is used. It does no work, reports no
 * browser type, counts as already initialized, and answers every compatibility check with success.
 */
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformDesktop.Services
{
    internal class DefaultInitializationService : IInitializationService
    {
        /// <summary>
        /// None, because this service is tied to no browser.
        /// </summary>
        public NBrowserType BrowserType => NBrowserType.None;

        public bool IsInitialized => true;

        /// <inheritdoc/>
        public Task<InitializationResult> InitializeAsync()
        {
            // Always say the plugin is compatible.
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
