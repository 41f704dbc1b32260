/*
 * Picks the indicate implementation for the current design environment from factories registered
 * statically. Create calls each registered factory with the environment, the activity view model
 * and the service resolver. Factories that return null are skipped, a further result of the same
 * type as the first is tolerated with a warning, a result of a different type throws, and no
 * result at all throws. RegisterFactory has to be called before Create so that something can
 * match.
 */
using System;
using System.Collections.Generic;

using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <inheritdoc />
    internal class PortableIndicateFactory : IPortableIndicateFactory
    {
        private readonly IPlatformInfo _platformInfo;
        private readonly IServiceResolver _serviceResolver;

        /// <summary>
        /// Static and shared by every instance; factories are called in the order they were
        /// registered.
        /// </summary>
        private static readonly List<PortableIndicateFactoryDelegate> s_platformIndicateFactories = new();

        public PortableIndicateFactory(IServiceResolver serviceResolver, IPlatformInfo platformInfo)
        {
            _platformInfo = platformInfo;
            _serviceResolver = serviceResolver;
        }

        /// <inheritdoc />
        public IPortableIndicate Create(TargetActivityViewModel activityViewModel)
        {
            IPortableIndicate portableIndicate = null;
            foreach (var indicateFactory in s_platformIndicateFactories)
            {
                var newIndicate = indicateFactory(_platformInfo.DesignEnvironment, activityViewModel, _serviceResolver);
                // Only reached once a first non-null result exists, so the first factory's own
                // result never hits this check.
                if (portableIndicate is not null && newIndicate is not null)
                {
                    if (portableIndicate.GetType() == newIndicate.GetType())
                    {
                        Log.Instance.Write(LogLevel.Warn, $"A PortableIndicate factory is double registered. PortableIndicate Type: {portableIndicate.GetType().Name}");
                      // The duplicate is dropped and the first result is kept.
                      continue;
                    }

                    Log.Instance.Write(LogLevel.Error, $"PortableIndicate has different types. One - {portableIndicate.GetType().Name}. Two - {newIndicate.GetType().Name}");
                    throw new InvalidOperationException("PortableIndicate has different types. Cannot decide which one to use.");
                }

                // Keeps the first non-null result; later results are only compared against it.
                portableIndicate ??= newIndicate;
            }

            if (portableIndicate is null)
            {
                Log.Instance.Write(LogLevel.Error, $"Platform initializer cannot be created with the factories registered. {_platformInfo.DesignEnvironment}");
                // Raised when no factory produced an indicate for this environment, including when
                // none are registered.
                throw new ArgumentOutOfRangeException();
            }

            Log.Instance.Write(LogLevel.Info, $"Created PlatformInitializer: {_platformInfo.DesignEnvironment} - {portableIndicate.GetType().Name}");
            return portableIndicate;
        }

        public static void RegisterFactory(PortableIndicateFactoryDelegate indicateFactory)
        {
            s_platformIndicateFactories.Add(indicateFactory);
        }
    }
}
