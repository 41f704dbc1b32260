#if WINDOWS

using System.Activities.DesignViewModels;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.API;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformDesktop.Services;

internal class DesktopPlatformInitializer : PlatformInitializer
{

    internal bool RegisterUIAutomationClient { get; set; } = true;

    public DesktopPlatformInitializer(IServiceRegister register,
                             IServiceResolver resolver,
                             IPlatformInitializerState state) : base(register, resolver, state)
    {
    }

    protected override Task InitializeOnce(IDesignServices designServices,
                                  IServiceRegister register,
                                  IServiceResolver resolver)
    {

        return Register(designServices, register, resolver);
    }

    private async Task Register(IDesignServices designServices,
                                IServiceRegister register,
                                IServiceResolver resolver)
    {
        register.RegisterSingleton<IConnectionManagementService>(_ => new DesktopConnectionManagement());

        register.Register<IBaseLogger>(_ => new BaseLogger(null));

        register.RegisterSingleton<IInitializationService>(_ => new DefaultInitializationService());

        register.RegisterSingleton<IWindowService>(r => new PortableWindowService(r.Get<IBaseLogger>()));

        register.RegisterSingleton<IBrowserTabsService>(r => new BrowserTabsService(r.Get<IDriverAsyncService>(),
                                                                r.Get<IDriverAsyncBrowserService>(),
                                                                r.Get<IPlatformInfo>(),
                                                                r.Get<IBaseLogger>()));
        
        register.RegisterSingleton<ISaveAndRestoreStudioFactory>(r => new SaveAndRestoreStudioDesktopFactory(r.Get<IStudioWindowService>(), 
                                                                                                             r.Get<IUIAutomationClient>()));
        register.RegisterSingleton<IPortableComponentFactory>(r => new ComponentFactory(r));

        register.RegisterSingleton<IPortableIndicateFactory>(r => new PortableIndicateFactory(r.Get<IPlatformInfo>()));

        register.RegisterSingleton<IDispatcherProvider>(_ => new DesktopDispatcherProvider());

        if (RegisterUIAutomationClient)
        {
            var externalSelection = await CreateUIAutomationClientAsync(resolver);

            register.RegisterSingleton(_ => externalSelection);
        }
    }

    private static async Task<IUIAutomationClient> CreateUIAutomationClientAsync(IServiceResolver resolver)
    {
        var projectService = resolver.Get<IProjectService>();
        var studioService = resolver.Get<IStudioService>();

        var uiaClient = new UIAutomationClient();

        await uiaClient.InitializeAsync(new InitializeProcessRequest
        {
            Language = projectService.ProjectLanguage,
            Theme = studioService.Theme,
            ProjectDirectory = projectService.Directory,
            RootDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
            CurrentCulture = Thread.CurrentThread.CurrentCulture,
            CurrentUICulture = Thread.CurrentThread.CurrentUICulture
        });
        return uiaClient;
    }
}
#endif
