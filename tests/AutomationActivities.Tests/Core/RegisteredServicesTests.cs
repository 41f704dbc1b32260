using System.Diagnostics;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class RegisteredServicesTests
    {
        [Fact]
        public async Task TheRegistriesHandOutThePlatformTheProcessesAndTheUserSettings()
        {
            // The registry hands out the same PlatformInfo instance, not a copy.
            Assert.Same(PlatformInfo.Instance, RuntimeServiceResolver.Get<IPlatformInfo>());
            Assert.False(RuntimeServiceResolver.Get<IPlatformInfo>().IsBrowser);

            using (var process = Process.GetCurrentProcess())
            {
                Assert.Equal(process.ProcessName, RuntimeServiceResolver.Get<IProcessService>().GetCurrentProcess());
            }

            var settings = RuntimeServiceResolver.Get<IUserSettingsProvider>();
            // The test compares against the value read just before, so it does not depend on what
            // earlier runs left stored.
            var changed = settings.UserSettings.NumberOfChangedExtractors;
            await settings.UpdateAsync(s => s.NumberOfChangedExtractors++);
            // A fresh Get must see the change made through UpdateAsync.
            Assert.Equal(changed + 1, RuntimeServiceResolver.Get<IUserSettingsProvider>().UserSettings.NumberOfChangedExtractors);
        }
    }
}
