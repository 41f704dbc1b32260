/*
 * Runs one-time package startup. The platform calls
 * PlatformActivityPackageRuntimeInitializer.Initialize, which forwards to the static Initialize.
 * That method sets a static flag so repeat calls return at once. When the runtime testing
 * integration feature is on, it also registers a factory for the UI automation testing service.
 */
using System.Runtime.CompilerServices;
using UiPath.Platform;
using UiPath.Platform.UIAutomation;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ActivityPackageRuntimeInitializer
{
    private static bool s_isInitialized;

    public static void Initialize()
    {
        if (s_isInitialized)
        {
            return;
        }
        // The flag is set before the feature check, so a later call never retries the
        // registration, even if the feature reports enabled by then.
        s_isInitialized = true;

        // External testing service integration.
        if (RuntimeTestingIntegrationService.IsFeatureEnabled)
        {
            InitUIAutomationTestingService();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void InitUIAutomationTestingService()
    {
#pragma warning disable CS0618 // Type or member is obsolete
        ServiceResolver.Default.Register<IUIAutomationTestingService>(() =>
        {
            // Runs when the registered factory is invoked, not at registration time; the as-cast
            // yields null when the runtime's testing service does not implement
            // IUIAutomationTestingService.
            var service = RuntimeServiceResolver.Get<IRuntimeTestingIntegrationService>().TestingService as IUIAutomationTestingService;
            return service;
        });
#pragma warning restore CS0618 // Type or member is obsolete
    }
}

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal class PlatformActivityPackageRuntimeInitializer : IActivityPackageRuntimeInitializer
{
    public void Initialize()
    {
        ActivityPackageRuntimeInitializer.Initialize();
    }
}
