/*
 * Picks and runs the one platform-specific initializer for the current design environment.
 * Factories add themselves to a static list, and CreatePlatformInitializer asks each of them for
 * an initializer, requiring every non-null answer to be of one type. EnsureInitialized then takes
 * the state's lock. The first time the state reports not registered, it runs the subclass's
 * InitializeOnce and sets up the two validation registries, and it always returns a service
 * resolver.
 */
using System;
using System.Activities.DesignViewModels;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Design.Configuration;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Design
{
    abstract class PlatformInitializer : IPlatformInitializer
    {
        private readonly IServiceRegister _register;
        private readonly IServiceResolver _resolver;
        private readonly IPlatformInitializerState _state;

        /// <summary>
        /// The list is process-wide. A factory added twice stays in it twice, so it is asked twice
        /// and triggers the double-registration warning.
        /// </summary>
        private static List<IPlatformInitializerFactory > sInitializerFactories = new List<IPlatformInitializerFactory>(); 
        
        public static void RegisterPlatformInitializer(IPlatformInitializerFactory factory)
        {
            sInitializerFactories.Add(factory);
        }
        
        /// <summary>
        /// Every factory is asked, even after one has answered. Nulls are skipped and the first
        /// non-null initializer is kept. For example, answers null, A, A give the first A and log a
        /// warning, while A then B throws InvalidOperationException. No factories, or only null
        /// answers, throw ArgumentOutOfRangeException.
        /// </summary>
        public static IPlatformInitializer CreatePlatformInitializer(IServiceRegister? register = null, IServiceResolver? resolver = null, IPlatformInitializerState? state = null)
        {
            IPlatformInitializer result = null;
            
            foreach (var initializerFactory in sInitializerFactories)
            {
                var initializer = initializerFactory.Create(PlatformInfo.Instance.DesignEnvironment, register, resolver, state);
                if (result != null && initializer != null)
                {
                    if (result.GetType() == initializer.GetType())
                    {
                        Log.Instance.Write(LogLevel.Warning, $"A {nameof(PlatformInitializer)} factory is double registered. Platform Initializer Type: {result.GetType().Name}");
                    }
                    else
                    {
                        Log.Instance.Write(LogLevel.Error, $"Platform initializer has different types. One - {result.GetType().Name}. Two - {initializer.GetType().Name}");
                        throw new InvalidOperationException("Platform initializer has different types. Cannot decide which to use.");
                    }
                }

                if (result == null)
                {
                    result = initializer;
                }
            }
            if (result == null)
            {
                Log.Instance.Write(LogLevel.Error, $"Platform initializer cannot be created with the factories registered. {PlatformInfo.Instance.DesignEnvironment}");
                throw new ArgumentOutOfRangeException();
            }
            Trace.WriteLine($"Created PlatformInitializer: {PlatformInfo.Instance.DesignEnvironment}");
            return result;
        }

        /// <summary>
        /// A null register or resolver is kept as null and replaced by the global instances only
        /// inside EnsureInitialized. A null state falls back to the shared singleton state.
        /// </summary>
        protected PlatformInitializer(IServiceRegister? register, IServiceResolver? resolver, IPlatformInitializerState? state)
        {
            _register = register;
            _resolver = resolver;
            _state = state ?? new SingletonPlatformInitializerState();
        }

        protected abstract Task InitializeOnce(IDesignServices designServices, IServiceRegister register, IServiceResolver resolver);

        public async Task<IServiceResolver> EnsureInitialized(IDesignServices designServices)
        {
            try
            {
                await _state.Lock();
                // Registered() also marks the state as registered while it checks, so this branch
                // runs once per shared state. Because the flag is already set when InitializeOnce
                // runs, later calls skip initialization even if this one throws.
                if (!_state.Registered())
                {
                    var resolver = _resolver ?? ServiceResolver.Instance;
                    var register = _register ?? RuntimeServiceResolver.Register;

                    await InitializeOnce(designServices, register, resolver);
                    // This runs after InitializeOnce, so the validation, initialization and studio
                    // services are resolved after the subclass has had its chance to register
                    // them.
                    PortableActivityValidationRegistry.Initialize(resolver.Get<IActivityValidationService>(), resolver.Get<IInitializationService>());
                    ActivityValidationRegistry.Initialize(resolver.Get<IActivityValidationService>(), resolver.Get<IStudioService>());
                    
                }
            }
            finally
            {
                _state.Unlock();
            }
            // Without an injected resolver, this returns RuntimeServiceResolver.Instance rather
            // than the ServiceResolver.Instance used above.
            return _resolver ?? RuntimeServiceResolver.Instance;
        }
    }
}
