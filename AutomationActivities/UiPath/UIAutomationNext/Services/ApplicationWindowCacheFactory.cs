using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    internal class ApplicationWindowCacheFactory : IApplicationWindowCacheFactory
    {
        private readonly IDriverService _driverService;

        public ApplicationWindowCacheFactory(IDriverService driverService)
        {
            _driverService = driverService;
        }

        /// <summary>
        /// Each call gives a new cache with its own window state over the shared driver service.
        /// </summary>
        public IApplicationWindowCache Create() => new ApplicationWindowCache(_driverService);
    }
}
