/*
 * Backs a dialog that pages through the images collected for one analysis result in a runtime data
 * file, showing a title and a position status for the current image. The constructor loads the
 * file, picks the starting image by id, and creates Next, Prev and DownloadAll commands that are
 * enabled only while images are loaded. Navigation wraps around at both ends and raises change
 * notifications for Image, ApplicationTile and StatusText. Download saves all collected data
 * through the analysis data provider and offers a link that opens the saved folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class RecoveryImagePreviewDialogViewModel : BaseViewModel
    {
        private readonly string _analysisResultId;
        private readonly string _startImageId;
        private readonly IWindowService _windowService;

        private int _currentImageIndex;
        private List<CollectedImage> _images = new List<CollectedImage>();
        private CollectedImage _image;
        private ActivityRuntimeCollectedData _collectedData;

        public RecoveryImagePreviewDialogViewModel(
            string filePath,
            string analysisResultId,
            string startImageId,
            IWindowService windowService)
        {
            _analysisResultId = analysisResultId;
            _startImageId = startImageId;
            _windowService = windowService;

            LoadImages(filePath);

            // A blank or unmatched start id falls back to the first image: IndexOf gives -1 when
            // nothing matches, which is reset below, and a null list gives 0.
            _currentImageIndex = !string.IsNullOrWhiteSpace(_startImageId) ? _images?.IndexOf(i => i.Id == _startImageId) ?? 0 : 0;
            if (_currentImageIndex < 0)
                _currentImageIndex = 0;
            // Image stays null when the list is empty or null, which the title logic turns into
            // the generic screenshots title.
            Image = _images?.ElementAtOrDefault(_currentImageIndex);

            Next = new Command(OnNextImage, HasAnyImageLoaded);
            Prev = new Command(OnPrevImage, HasAnyImageLoaded);
            DownloadAll = new Command(OnDownloadAll, HasAnyImageLoaded);
        }
        public ICommand DownloadAll { get; set; }

        public CollectedImage Image
        {
            get => _image;
            set
            {
                // ApplicationTile is derived from Image, so it is raised only when Image actually
                // changes.
                if (SetIfChanged(value, ref _image, nameof(Image)))
                    OnPropertyChanged(nameof(ApplicationTile));
            }
        }

        public string ApplicationTile => GetApplicationTitle(Image);

        public ICommand Next { get; set; }

        public ICommand Prev { get; set; }

        public string StatusText => GetStatusText();

        private bool HasAnyImageLoaded()
        {
            if (_images == null)
            {
                return false;
            }
            return _images.Any();
        }

        private void OnDownloadAll()
        {
            // A false result shows nothing, while a true result with a blank path shows the
            // failure error.
            if(AnalysisDataProvider.SaveAllImagesToLocalPath(_collectedData, _analysisResultId, out var path))
            {
                if(!string.IsNullOrWhiteSpace(path))
                {
                    _windowService.Show(new MessageSettings
                    {
                        Message = UiPath_UIAutomationNext.Download_Images_Success,
                        Buttons = System.Windows.MessageBoxButton.OK,
                        Icon = System.Windows.MessageBoxImage.Information,
                        HyperlinkCallback = () => OnLinkClicked(path)
                    });
                }
                else
                {
                    _windowService.ShowError(UiPath_UIAutomationNext.Download_Images_Failed, null);
                }
            }   
        }

        private bool OnLinkClicked(string path)
        {
            // The path gets exactly one trailing backslash, so "C:\out\" and "C:\out" both become
            // "C:\out\", and the shell's open verb opens it as a folder.
            Process.Start(new ProcessStartInfo
            {
                FileName = path.TrimEnd('\\') + "\\",
                UseShellExecute = true,
                Verb = "open"
            });
            // Returning true reports the hyperlink click as handled.
            return true;
        }

        private void OnPrevImage()
        {
            // Stepping back from index 0 wraps to the last image. This relies on the command
            // running only when the list is non-empty.
            _currentImageIndex--;
            if (_currentImageIndex < 0)
            {
                _currentImageIndex = _images.Count - 1;
            }

            Image = _images[_currentImageIndex];
            // StatusText is computed on each read rather than stored, so it has to be raised by
            // hand after every move.
            OnPropertyChanged(nameof(StatusText));
        }

        private void OnNextImage()
        {
            // With 3 images, index 2 wraps to 0.
            _currentImageIndex++;
            if (_currentImageIndex >= _images.Count)
            {
                _currentImageIndex = 0;
            }

            Image = _images[_currentImageIndex];
            OnPropertyChanged(nameof(StatusText));
        }

        private string GetStatusText()
        {
            if (!HasAnyImageLoaded())
                return UiPath_UIAutomationNext.NoImages;
            // The position is 1-based, so index 1 of 3 images formats with 2 and 3.
            return string.Format(UiPath_UIAutomationNext.Images_Count_Status, _currentImageIndex + 1, _images.Count);
        }

        private void LoadImages(string filePath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    return;
                }
                // The provider takes the folder and the file name separately.
                _collectedData = AnalysisDataProvider.GetCollectedData(Path.GetDirectoryName(filePath), Path.GetFileName(filePath));
                // Ordering by the boolean puts screenshots (false) before application images
                // (true). The result is null when no analysis result has the requested id.
                _images = _collectedData?.AnalysisResult?.FirstOrDefault(ar => ar.Id == _analysisResultId)?.Images?.OrderBy(i => i.IsApplication).ToList();
            }
            catch (Exception ex)
            {
                // Errors are traced and swallowed, so a failed load leaves either the initial
                // empty list or null, and the commands stay disabled.
                ex.Trace();
            }
        }

        private string GetApplicationTitle(CollectedImage image)
        {
            if (image == null)
            {
                return UiPath_UIAutomationNext.Title_Screenshots;
            }
            if (image.IsApplication)
            {
                // The before and after titles are used only when both a before-recovery and an
                // after-recovery application image exist. Otherwise the generic target title
                // applies.
                if (_images?.Any(i => i.IsApplication && i.CollectTime == CollectTime.BeforeRecovery) == true && _images?.Any(i => i.IsApplication && i.CollectTime == CollectTime.AfterRecovery) == true)
                {
                    if (image.CollectTime == CollectTime.BeforeRecovery)
                    {
                        return UiPath_UIAutomationNext.Title_AppImage_Before_Recovery;
                    }
                    return UiPath_UIAutomationNext.Title_AppImage_After_Recovery;
                }
                return UiPath_UIAutomationNext.Title_AppImage_With_Target;
            }

            // Screenshots are numbered among the non-application images only, so the second
            // screenshot gets the number 2.
            var index = _images?.Where(i => !i.IsApplication).ToList().IndexOf(Image) ?? 0;
            return string.Format(UiPath_UIAutomationNext.Title_Display_Screenshot_Before_Recovery, index + 1);
        }
    }
}
