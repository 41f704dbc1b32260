namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Keeps the images of the targets as they were indicated at design time.
    /// </summary>
    internal interface IDesignTimeTargetImagePersistenceService
    {
    }
}
