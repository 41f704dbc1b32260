using System.Threading.Tasks;
using UiPath.Core.Activities.Design;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Keeps a target's informative screenshot where the designers read it back: a PNG in the
/// project's screenshots folder named by the image's hash, which is the name the target keeps.
/// </summary>
internal class InformativeScreenshotService : IScreenshotService
{
    /// <summary>
    /// No image gives no name; the file is written off the caller's thread.
    /// </summary>
    public Task<string> SaveScreenshotAsync(string imageBase64)
    {
        if (string.IsNullOrEmpty(imageBase64))
        {
            return Task.FromResult<string>(null);
        }

        return Task.Run(() =>
        {
            using var image = new UiPath.Core.Image(imageBase64, 0);
            return InformativeImageHelper.SaveImage(image);
        });
    }
}
