using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using UiPath.Core.Activities.Design;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Shared.RecoveryPanel;
using Xunit;
using IScreenshotService = UiPath.UIAutomationNext.Contracts.IScreenshotService;

namespace AutomationActivities.Tests.Designers
{
    public class DesignRegistrationTests
    {
        [Fact]
        public async Task ATargetsSnapshotIsKeptByTheNameItTakesAndReadBackByIt()
        {
            string snapshot;
            using (var bitmap = new Bitmap(4, 3))
            {
                bitmap.SetPixel(2, 1, Color.FromArgb(new Random().Next()));
                using var image = new UiPath.Core.Image(bitmap);
                snapshot = image.Base64;
            }

            var screenshots = ServiceResolver.Get<IScreenshotService>();
            var name = await screenshots.SaveScreenshotAsync(snapshot);
            try
            {
                Assert.True(InformativeImageHelper.IsValid(name));
                Assert.Equal(snapshot, InformativeImageHelper.GetInformativeScreenshot(name));
                Assert.Null(await screenshots.SaveScreenshotAsync(null));
            }
            finally
            {
                File.Delete(Path.Combine(InformativeImageHelper.ImagesFolder(), name + ".png"));
                if (Directory.GetFileSystemEntries(InformativeImageHelper.ImagesFolder()).Length == 0)
                    Directory.Delete(InformativeImageHelper.ImagesFolder());
            }
        }

        /// <summary>
        /// The registration hands the host's API to the recovery panel's register with the
        /// designers' resolver (the rest of it, and the panel itself, build WPF services, which Mono
        /// can't load); a host with the assistant gets the panel's services registered there.
        /// </summary>
        [Fact]
        public void TheRecoveryPanelIsRegisteredWhenTheHostHasTheAssistant()
        {
            var api = new HostApi<IWorkflowDesignApi>().With("HasFeature", args => (string)args[0] == "AiRobotV1");

            RecoveryPanelServiceRegister.Initialize(api.Object, ServiceResolver.Instance, ServiceResolver.Register);

            Assert.IsType<RecoveryPanelIntegrationService>(ServiceResolver.Get<IRecoveryPanelIntegrationService>());
        }
    }
}
