namespace UiPath.Portable.Shared.Services.Contracts;

/// <summary>
/// The result depends only on the environment this process inherited. An unrecognised environment
/// gives CustomBrowser rather than an error.
/// </summary>
interface IBrowserContext : IService
{
    /// <summary>
    /// Call this from the native host. It will return us the browser name based on the environment variables available from the process.
    /// We expect between 2 and 3 sets of env variables (depending on the platform):
    /// 1. main browser process
    /// 2. browser utility process
    /// 3a. first renderer process (with 3.2. being child of it)
    /// 3b. notification helper (chrome only)
    /// </summary>
    /// <returns>Browser name or <see cref="BrowserName.CustomBrowser"/> if unknown</returns>
    BrowserName GetBrowserContextOfThisProcess();
}
