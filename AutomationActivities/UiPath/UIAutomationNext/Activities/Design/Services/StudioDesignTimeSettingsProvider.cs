/*
 * Exposes the static StudioService.IsStudioX flag through the settings-provider interface and
 * reads it on every access.
 */
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class StudioDesignTimeSettingsProvider : IStudioDesignTimeSettingsProvider
    {
        public bool IsStudioX => StudioService.IsStudioX;
    }
}
