namespace UiPath.UIAutomationNext.Contracts;

internal interface IAsyncInitialized
{
    /// <summary>
    /// Task that completes when the service is initialized.
    /// </summary>
    Task WaitForInitializationAsync();
}
