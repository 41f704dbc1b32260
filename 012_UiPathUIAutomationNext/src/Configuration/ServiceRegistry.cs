using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Configuration;

/// <summary>
/// Wires the automation core's services (selectors, the driver's operations, logging, the Windows
/// helpers) that the activities' and the designers' registries take as registered elsewhere.
/// </summary>
internal static class ServiceRegistry
{
    public static void Register(IServiceRegister register)
    {
        register.RegisterSingleton<ITaggedLoggerFactory>(_ => new TaggedLoggerFactory());
        register.RegisterSingleton<ISelectorService>(_ => new SelectorService());
        register.RegisterSingleton<IWin32Service>(_ => new UiPath.Shared.Recorder.WindowsApi.Win32Service());
        register.RegisterSingleton<IUiDpiService>(_ => new UiDpiService());
        register.RegisterSingleton<IUiHighlightService>(r => new UiHighlightService(r.Get<IActivityActionService>()));
        register.RegisterSingleton<IDriverService>(r => new DriverService(r.Get<ISelectorService>(), new Lazy<IDriverAsyncService>(() => r.Get<IDriverAsyncService>())));
        register.RegisterSingleton<IDriverAsyncService>(_ => new DriverAsyncService());
        register.RegisterSingleton<IDriverBrowserService>(_ => new DriverBrowserService());
        register.RegisterSingleton<IActivityActionService>(r => new ActivityActionService(r.Get<IDriverService>()));
        register.RegisterSingleton<IFeaturesService>(_ => new FeaturesService());
        register.RegisterSingleton<ITargetingMethodsService>(_ => new TargetingMethodsService());
        register.RegisterSingleton<IProjectSettingsTargetingMethodsService>(_ => new ProjectSettingsTargetingMethodsService());
        register.RegisterSingleton<IDomainParserService>(_ => new DomainParserService());
        register.RegisterSingleton<IEnvironmentExecutionService>(_ => new EnvironmentExecutionService(isRuntime: true));
        register.RegisterSingleton<IInteractionModeService>(r => new InteractionModeService(r.Get<IEnvironmentExecutionService>()));
        register.RegisterSingleton<IApplicationWindowCacheFactory>(r => new ApplicationWindowCacheFactory(r.Get<IDriverService>()));
    }
}
