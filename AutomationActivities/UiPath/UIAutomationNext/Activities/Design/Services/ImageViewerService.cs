using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Windows;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Shows images on the dispatcher thread: one image in a window of its size, or the images that a
/// runtime analysis collected in the recovery preview dialog, starting at the one asked for.
/// </summary>
internal class ImageViewerService : IImageViewerService
{
    private readonly IDispatcherService _dispatcherService;
    private readonly IWindowService _windowService;

    public ImageViewerService(IDispatcherService dispatcherService, IWindowService windowService)
    {
        _dispatcherService = dispatcherService;
        _windowService = windowService;
    }

    public Task ShowImage(string base64Image, bool topMost)
    {
        return _dispatcherService.InvokeAsync(() =>
        {
            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the bitmap no longer needs the
            // stream once it is built.
            image.CacheOption = BitmapCacheOption.OnLoad;
            // FromBase64String throws FormatException for text that is not valid base64 and
            // ArgumentNullException for null.
            image.StreamSource = new MemoryStream(Convert.FromBase64String(base64Image));
            image.EndInit();

            new Window
            {
                // Stretch None draws the image at its own size, and SizeToContent then fits the
                // window to it.
                Content = new Image { Source = image, Stretch = System.Windows.Media.Stretch.None },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Topmost = topMost,
            }.Show();
        });
    }

    public Task ShowAllImagesFromAnalysis(string filePath, string analysisResultId, string startImageId, bool topMost)
    {
        return _dispatcherService.InvokeAsync(() =>
        {
            var viewModel = new RecoveryImagePreviewDialogViewModel(filePath, analysisResultId, startImageId, _windowService);
            // ShowDialog blocks until the dialog closes, unlike the Show used for a single image.
            new RecoveryImagePreviewDialog(viewModel) { Topmost = topMost }.ShowDialog();
        });
    }
}
