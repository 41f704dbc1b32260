using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// An element's screenshot: the screen area where the driver places the element.
    /// </summary>
    internal class NodeScreenshotService : INodeScreenshotService
    {
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IImageService _imageService;

        public NodeScreenshotService(IDriverAsyncService driverAsyncService, IImageService imageService)
        {
            _driverAsyncService = driverAsyncService;
            _imageService = imageService;
        }

        public async Task<string> GetScreenshotBase64Async(IUiNodeX node)
        {
            // No position, or a width or height of zero or less, returns null without taking a
            // screenshot.
            if (await _driverAsyncService.GetPositionAsync(node) is not { Width: > 0, Height: > 0 } area)
            {
                return null;
            }

            // The image is disposed as soon as it has been encoded.
            using var image = _imageService.GetScreenshot(area);
            return image.ToBase64();
        }
    }
}
