using System.Threading;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class DriverDescriptorProviderExtensions
    {
        /// <summary>
        /// The descriptor of the application, with its session data read anew when refresh is set;
        /// null when the application is not found.
        /// </summary>
        public static Task<IApplicationDescriptorElement> GetApplicationDescriptorAsync(this IDriverDescriptorProvider provider,
            ITargetApp targetApp, bool refresh)
        {
            return provider.GetApplicationDescriptorAsync(targetApp, refresh, CancellationToken.None);
        }
    }
}
