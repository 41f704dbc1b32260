namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Keeps the design-time images of the targets in the platform's persistence.
    /// </summary>
    internal class DesignTimeTargetImagePersistenceService : IDesignTimeTargetImagePersistenceService
    {
        private readonly IPlatformPersistenceService _persistenceService;

        public DesignTimeTargetImagePersistenceService(IPlatformPersistenceService persistenceService)
        {
            _persistenceService = persistenceService;
        }
    }
}
