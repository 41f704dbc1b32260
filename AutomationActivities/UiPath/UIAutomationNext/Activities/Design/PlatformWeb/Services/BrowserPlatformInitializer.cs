/*
 * Prepares the browser-hosted design platform. Register reads the JS runtime, workflow design API
 * and script executor from the design services, and sets up a console logger when its script
 * loads. It enables variable and screenshot services only when the host reports the matching
 * features. It then adds factory registrations for the web recorder, selection and window
 * services. InitializeOnce runs Register first and then resolves the initialization service. On a
 * compatible platform it also sets a project-settings fallback and starts the Wasm driver.
 */
using Microsoft.JSInterop;
using System;
using System.Activities.DesignViewModels;
using System.Diagnostics;
using System.Threading.Tasks;
using UiPath.Activities.Api.Base;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.PropertySettings;
using UiPath.UIAutomationNext.Recorder.Contracts;
using UiPath.Api;
using UiPath.UIAutomationNext.Activities.Design.PlatformDesktop.Services;
using System.Activities.DesignViewModels.Interfaces;
using UiPath.Driver.Shared.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services
{
    internal class BrowserPlatformInitializer : PlatformInitializer
    {
        /// <summary>
        /// Adds no state of its own; all three arguments go to the base initializer.
        /// </summary>
        public BrowserPlatformInitializer(IServiceRegister register, IServiceResolver resolver, IPlatformInitializerState state) 
            : base(register, resolver, state)
        {

        }

        protected override async Task InitializeOnce(IDesignServices designServices, IServiceRegister register, IServiceResolver resolver)
        {
            // Must come before the lookups below, because IJSRuntime and IInitializationService
            // are both registered inside Register.
            await Register(designServices, register);

            var runtime = resolver.Get<IJSRuntime>();

            var initializationService = resolver.Get<IInitializationService>();

            // The initialization service is a singleton, so a previous InitializeAsync is not
            // repeated here.
            if (!initializationService.IsInitialized)
            {
                await initializationService.InitializeAsync();
            }

            // On an incompatible platform the method ends with services registered but without the
            // settings fallback or the driver.
            if (initializationService.IsCompatiblePlatform())
            {
                // Assigns ProjectSettings.TryGetValue<object> as a method-group delegate to the
                // static hook on InArgumentExtensions.
                InArgumentExtensions.GetProjectSettingsFallback = ProjectSettings.TryGetValue<object>;

                try
                {
                    // A driver startup failure is traced under the "INIT-DRIVER" tag and
                    // swallowed, so the task still completes normally.
                    await UiPath.Driver.Portable.Wasm.WasmEntryPoint.Initialize(runtime);
                }
                catch (Exception ex)
                {
                    ex.Trace("INIT-DRIVER");
                }
            }
        }

        /// <summary>
        /// Wraps the loaded logger.js script in a BrowserConsoleLogger. Any exception while loading
        /// is traced and turned into a null result, so callers must check for null.
        /// </summary>
        private static async Task<ILogWriter> GetLogger(IJSRuntime runtime)
        {
            try
            {
                return new BrowserConsoleLogger(await JsScriptHelper.LoadScript(runtime, "PlatformWeb.Scripts.logger.js"));
            }
            catch (Exception ex)
            {
                ex.Trace();
            }
            return null;
        }

        /// <summary>
        /// Internal static, so it needs only the design services and a register, not an initializer
        /// instance. The runtime and script executor captured here are the exact instances later
        /// handed out as singletons.
        /// </summary>
        internal static async Task Register(IDesignServices designServices, IServiceRegister register)
        {
            var runtime = designServices.GetService<IJSRuntime>();
            var workflowDesignApi = designServices.GetService<IWorkflowDesignApi>();
            var scriptExecutor = designServices.GetService<IRemoteScriptExecutor>();
            var globalLogger = await GetLogger(runtime);
            // The "BlazorLogger" writer is added to Log.Instance only when the script loaded.
            if (globalLogger != null)
            {
                Log.Instance.RegisterWriter("BlazorLogger", globalLogger);
            }

            // Variable management needs both VariableServiceV1 and ArgumentServiceV1. A null
            // workflowDesignApi makes the ?? false yield false, so nothing is initialized.
            if (workflowDesignApi?.HasFeature("VariableServiceV1") ?? false)
            {
                if (workflowDesignApi?.HasFeature("ArgumentServiceV1") ?? false)
                {
                    // Resolved through the static ServiceResolver rather than the register
                    // argument, and initialized immediately instead of being registered.
                    ServiceResolver.Get<IVariableManagementProvider>().Initialize(workflowDesignApi);
                }
            }

            if (workflowDesignApi?.HasFeature("ScreenshotStorageServiceV1") ?? false)
            {
                ServiceResolver.Get<IScreenshotService>().Initialize(workflowDesignApi);
            }

            // Unlike most entries, the base logger uses Register rather than RegisterSingleton.
            register.Register<IBaseLogger>(_ => new BaseLogger());
            register.RegisterSingleton<IJSRuntime>(_ => runtime);
            register.RegisterSingleton<IRemoteScriptExecutor>(_ => scriptExecutor);
            // The service type is inferred from the lambda as ILogWriter, and the registered value
            // is null when the logger script failed to load.
            register.RegisterSingleton(_ => globalLogger);
            // Registered under the concrete PortFactory type, since no interface type is given.
            register.RegisterSingleton(_ => new PortFactory());

            register.RegisterSingleton<IConnectionManagementService>(_ => new WebConnectionManagementService(designServices.GetService<IUIConnectionService>()));
            register.RegisterSingleton<IWindowService>(r => new PortableWindowService(r.Get<IBaseLogger>()));
            register.RegisterSingleton<IExtensionInfoProvider>(_ => new ExtensionInfoProvider());
            // Built from three other registrations, including the extension info provider
            // registered just above it.
            register.RegisterSingleton<IInitializationService>(r => new BrowserInitializationService(r.Get<IExtensionInfoProvider>(),
                                                                                                     r.Get<IRemoteScriptExecutor>(),
                                                                                                     r.Get<IBaseLogger>()));

            register.RegisterSingleton<IOrchestratorConfiguration>(_ => new OrchestratorConfigurationService(designServices.GetService<IAccessProvider>()));
            register.RegisterSingleton<IDispatcherProvider>(_ => new WebDispatcherProvider());
            register.RegisterSingleton<IExtensionInstallProvider>(r => new WebExtensionInstallProvider(r.Get<IExtensionInfoProvider>(), scriptExecutor));
            register.RegisterSingleton<IWebLocalizationService>(_ => new WebLocalizationService());

            // register recorder
            register.RegisterSingleton<IDriverSelectionValidationService>(_ => new WebSelectionValidationService());
            // Receives the resolver itself plus six services. Some of them, such as
            // IDriverAsyncService, are not registered in this method and must be resolvable when
            // the lambda runs.
            register.RegisterSingleton<IUISelectionService>(r => new WebUISelectionService(r,
                                                                                           r.Get<IDriverAsyncService>(),
                                                                                           r.Get<IDriverAsyncBrowserService>(),
                                                                                           r.Get<IWebLocalizationService>(),
                                                                                           r.Get<IWebVersionService>(),
                                                                                           r.Get<IScreenshotService>(),
                                                                                           r.Get<IBaseLogger>()));
            // Exposes the IUISelectionService singleton under IWebSelectionService as well. The as
            // cast yields null if that instance does not implement the interface.
            register.RegisterSingleton(r => r.Get<IUISelectionService>() as IWebSelectionService);
            register.RegisterSingleton<IBrowserTabsService>(r => new BrowserTabsService(r.Get<IDriverAsyncService>(), r.Get<IDriverAsyncBrowserService>(), r.Get<IPlatformInfo>(), r.Get<IBaseLogger>()));
            register.RegisterSingleton<IUserSettingsService>(_ => new WebUserSettingsService());
            register.RegisterSingleton<IDispatcherService>(r => new DispatcherService());
            register.RegisterSingleton<IWebVersionService>(_ => new WebVersionService());
            register.Register<IDriverSelectionProvider>(r => new WebSelectionProvider(r, r.Get<IDriverAsyncService>(), r.Get<IBaseLogger>()));
            register.RegisterSingleton<IValueConverterProvider>(_ => new WebValueConverterProvider());
            register.RegisterSingleton<IScreenProvider>(_ => new WebScreenProvider());
            register.RegisterSingleton<ITakeScreenshotService>(r => new TakeScreenshotService(r.Get<IDriverAsyncService>()));
            register.RegisterSingleton<IStudioTabProvider>(r => new StudioTabProvider(r.Get<IDriverAsyncBrowserService>()));
            register.RegisterSingleton<ISaveAndRestoreStudioFactory>(r => new SaveAndRestoreStudioWebFactory(r.Get<IStudioTabProvider>(), r.Get<IDriverAsyncService>()));
            // The web component factory takes the resolver, the current communication channel and
            // the base logger.
            register.Register<IPortableComponentFactory>(r => new WebComponentFactory(r, r.Get<ICommunicationChannel>(), r.Get<IBaseLogger>()));
            register.Register<ISelectionScreenUIComponentFactory>(r => new WebSelectionScreenUiComponentFactory(r.Get<IStudioService>(),
                                                                                                                        r.Get<IUserSettingsService>(),
                                                                                                                        r.Get<IWindowService>(),
                                                                                                                        r.Get<ISelectionProcessingService>(),
                                                                                                                        r.Get<IProcessService>(),
                                                                                                                        r.Get<IDispatcherService>(),
                                                                                                                        r.Get<ITargetingMethodsService>(),
                                                                                                                        r.Get<ICommunicationChannel>(),
                                                                                                                        r.Get<IBaseLogger>()));
            // SelectionBuilder depends on ISelectionWindowManagerFactory, which in turn resolves
            // IPortableComponentFactory and ICommunicationChannel. Resolving it therefore walks
            // the chain of registrations below.
            register.Register<ISelectionBuilder>(r => new UiPath.Shared.Recorder.Main.SelectionBuilder(r.Get<IDispatcherService>(), r.Get<ISelectionWindowManagerFactory>()));
            // The lambda reads CommunicationChannel.Current each time it is invoked rather than
            // capturing one channel now.
            register.Register<ICommunicationChannel>(_ => CommunicationChannel.Current);
            // Combines the logger, component factory, version service, communication channel and
            // screenshot service registered above.
            register.Register<ISelectionWindowManagerFactory>(r => new WebSelectionWindowManagerFactory(r.Get<IBaseLogger>(), r.Get<IPortableComponentFactory>(), r.Get<IWebVersionService>(), r.Get<ICommunicationChannel>(), r.Get<ITakeScreenshotService>()));
            // The indicate factory relies on IPlatformInfo, which is not registered in this
            // method.
            register.RegisterSingleton<IPortableIndicateFactory>(r => new PortableIndicateFactory(r.Get<IPlatformInfo>()));
        }

    }
}
