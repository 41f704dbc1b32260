using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Keeps the informative screenshots of targets at design time.
    /// </summary>
    internal interface IScreenshotService
    {
        /// <summary>
        /// Saves a base64 image and returns the name under which the target refers to it.
        /// </summary>
        Task<string> SaveScreenshotAsync(string imageBase64);
    }
}
