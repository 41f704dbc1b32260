using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels
{
    /// <summary>
    /// One object of the repository offered in the picker: its name, the screen and application it
    /// belongs to and its image; an image-only target's image is saved first to be shown.
    /// </summary>
    internal class ObjectWithContentViewModel : BaseViewModel
    {
        private string _imagePath;

        public ObjectWithContentViewModel(ObjectWithContent objectWithContent, ObjectWithContent<ObjectRepositoryScreenData> screenContent, string appName, IScreenshotService screenshotService)
        {
            // objectWithContent must not be null; screenContent may be null, and ScreenName then
            // stays null.
            Object = objectWithContent;
            ScreenName = screenContent?.LibraryObject?.Name;
            AppName = appName;

            var target = (objectWithContent.Content as ObjectRepositoryTargetData)?.TargetAnchorable;
            // The target's own screenshot wins over the application's. The image is saved only
            // when neither exists.
            _imagePath = target?.InformativeScreenshot ?? screenContent?.Content?.TargetApp?.InformativeScreenshot;
            if (_imagePath == null && !string.IsNullOrEmpty(target?.ImageBase64))
            {
                // Not awaited, so the constructor returns at once; ImagePath is set later through
                // the notifying setter.
                LoadImageAsync(screenshotService, target.ImageBase64).DoNotAwait();
            }
        }

        public ObjectWithContent Object { get; }

        /// <summary>
        /// Null when the object has no LibraryObject.
        /// </summary>
        public string Name => Object.LibraryObject?.Name;

        public string ScreenName { get; }

        public string AppName { get; }

        public string ImagePath
        {
            get => _imagePath;
            private set => SetIfChanged(ref _imagePath, value);
        }

        private async Task LoadImageAsync(IScreenshotService screenshotService, string imageBase64)
        {
            ImagePath = await screenshotService.SaveScreenshotAsync(imageBase64);
        }
    }
}
