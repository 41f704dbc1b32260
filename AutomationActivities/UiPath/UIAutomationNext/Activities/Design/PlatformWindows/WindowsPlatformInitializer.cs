/*
 * Registers the Windows Studio implementations of design services as singletons in the supplied
 * register during platform initialization. Most entries use no-op or default types; two factories
 * take the resolver, so their dependencies are looked up when those singletons are built, not now.
 */
using System.Activities.DesignViewModels;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWindows;

internal class WindowsPlatformInitializer : PlatformInitializer
{
    public WindowsPlatformInitializer(IServiceRegister register, IServiceResolver resolver,
        IPlatformInitializerState state) : base(register, resolver, state)
    {
    }

    protected override Task InitializeOnce(IDesignServices designServices,
        IServiceRegister register,
        IServiceResolver resolver)
    {
        register.RegisterSingleton<IProjectBusyService>(_ => new NoOpProjectBusyAsyncService());
        register.RegisterSingleton<IPortableComponentFactory>(_ => new WindowsComponentFactory());
        register.RegisterSingleton<IDispatcherProvider>(_ => new DefaultDispatcherProvider());
        register.RegisterSingleton<IInitializationService>(_ => new DefaultInitializationService());
        // The lambda's resolver is handed to the factory, which resolves its services on each
        // call.
        register.RegisterSingleton<IPortableObjectRepositoryFactory>(serviceResolver =>
            new WindowsObjectRepositoryFactory(serviceResolver));
        register.RegisterSingleton<IPortableIndicateFactory>(_ => new WindowsIndicateFactory());
        register.RegisterSingleton<IBaseLogger>(_ => new BaseLogger());
        // IStudioWindowService and IWin32Service are not registered here, so they must be
        // resolvable when this singleton is first built.
        register.RegisterSingleton<ISaveAndRestoreStudioFactory>(r => new SaveAndRestoreStudioWindowsFactory(r.Get<IStudioWindowService>(), r.Get<IWin32Service>()));
        
        
        // All registration is synchronous, so an already completed task is returned.
        return Task.CompletedTask;
    }
}
