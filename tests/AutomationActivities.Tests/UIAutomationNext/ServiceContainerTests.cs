using UiPath.UIAutomationNext.Activities.Services;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class ServiceContainerTests
    {
        public interface ISingleService { }

        public interface IPerRequestService { ISingleService Single { get; } }

        public interface IUnregisteredService { }

        private class SingleService : ISingleService { }

        private class PerRequestService : IPerRequestService
        {
            public PerRequestService(ISingleService single) => Single = single;

            public ISingleService Single { get; }
        }

        [Fact]
        public void SingletonIsSharedPerRequestServicesAreNewAndEachGetsItsDependenciesFromTheContainer()
        {
            // The per-request service is registered before its dependency. That works because
            // dependencies are looked up when Get is called, not when a service is registered.
            CoreServiceResolver.Register.Register<IPerRequestService>(r => new PerRequestService(r.Get<ISingleService>()));
            CoreServiceResolver.Register.RegisterSingleton<ISingleService>(r => new SingleService());

            var first = CoreServiceResolver.Instance.Get<IPerRequestService>();
            var second = CoreServiceResolver.Instance.Get<IPerRequestService>();

            Assert.NotSame(first, second);
            Assert.Same(first.Single, second.Single);
            // An unregistered service gives null, not an exception.
            Assert.Null(CoreServiceResolver.Instance.Get<IUnregisteredService>());
        }
    }
}
