/*
 * Builds computer-vision ServerSettings from runtime project settings. The API key, the server and
 * the local-server flag are each read under the CV scope key. A null service yields
 * ServerSettings.None.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class IRuntimeProjectSettingsServiceExtensions
    {
        public static ServerSettings GetComputerVisionServerSettings(this IRuntimeProjectSettingsService service)
        {
            if (service is null)
            {
                // Returns early so that no setting is read from a missing service.
                return ServerSettings.None;
            }

            var apiKey = service.GetValue<string>(
                CvProjectSetting.ApiKey.GetKey(CvProjectSection.CvScope));
            var server = service.GetValue<string>(
                CvProjectSetting.Server.GetKey(CvProjectSection.CvScope));
            // Only the out value is passed on; the success flag that TryGetValue returns is
            // discarded.
            service.TryGetValue<bool>(
                CvProjectSetting.UseLocalServer.GetKey(CvProjectSection.CvScope),
                out var shouldUseLocalCVServer);

            return new ServerSettings(server, apiKey, shouldUseLocalCVServer);
        }
    }
}
