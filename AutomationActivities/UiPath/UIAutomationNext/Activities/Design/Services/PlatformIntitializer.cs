/*
 * Runs platform-specific service setup once per state flag and hands back a resolver.
 * EnsureInitialized checks the flag, calls the subclass's InitializeOnce with the given register
 * and resolver (or global defaults), then marks the flag registered. Initializers created without
 * a state share one static flag, so only the first of them runs the setup.
 * CreatePlatformInitializer picks the browser or desktop subclass.
 */
using System.Activities.DesignViewModels;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.PlatformDesktop.Services;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class SingletonPlatformInitializerState : IPlatformInitializerState
    {
        /// <summary>
        /// Static, so every SingletonPlatformInitializerState instance reads and writes the same
        /// flag.
        /// </summary>
        private static bool sRegistered;

        public bool Registered
        {
            get => sRegistered;
            set => sRegistered = value;
        }
    }

    internal abstract class PlatformInitializer : IPlatformInitializer
    {
        private IPlatformInitializerState _state;

        private readonly IServiceRegister _register;
        private readonly IServiceResolver _resolver;

        /// <summary>
        /// Initializes the platform.
        /// </summary>
        protected abstract Task InitializeOnce(
            IDesignServices designServices,
            IServiceRegister register,
            IServiceResolver resolver);

        /// <inheritdoc />
        protected PlatformInitializer(
            IServiceRegister register,
            IServiceResolver resolver,
            IPlatformInitializerState state)
        {
            _register = register;
            _resolver = resolver;
            // A null state falls back to the shared static flag.
            _state = state ?? new SingletonPlatformInitializerState();
        }

        /// <inheritdoc />
        public async Task<IServiceResolver> EnsureInitialized(IDesignServices designServices)
        {
            if (!_state.Registered)
            {
                // The flag is set only after the await completes, so if InitializeOnce throws,
                // Registered stays false and the next call tries again.
                await InitializeOnce(designServices, _register ?? RuntimeServiceResolver.Register, _resolver ?? ServiceResolver.Instance);
                _state.Registered = true;
            }

            // With no injected resolver, the caller gets RuntimeServiceResolver.Instance.
            return _resolver ?? RuntimeServiceResolver.Instance;
        }

        /// <summary>
        /// Creates a platform initializer that corresponds with the passed platform.
        /// Allows for mocking the register, resolver and state.
        /// </summary>
        /// <param name="browser">true to create a web one.</param>
        /// <param name="register">The register.</param>
        /// <param name="resolver">The resolver.</param>
        /// <param name="state">The state.</param>
        public static IPlatformInitializer CreatePlatformInitializer(
            bool? browser = default,
            IServiceRegister register = null,
            IServiceResolver resolver = null,
            IPlatformInitializerState state = null)
        {
            // An explicit value wins over the host check; for example, browser: false yields a
            // desktop initializer even in a browser host, and null defers to PlatformInfo.
            if ((browser.HasValue ? browser.GetValueOrDefault() : PlatformInfo.Instance.IsBrowser))
            {
                return new BrowserPlatformInitializer(register, resolver, state);
            }

            return new DesktopPlatformInitializer(register, resolver, state);
        }
    }
}
