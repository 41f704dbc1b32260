namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Makes the window cache that an application card keeps for the windows of its application.
    /// </summary>
    internal interface IApplicationWindowCacheFactory
    {
        IApplicationWindowCache Create();
    }
}
