using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UiPath.Core.Activities.Design.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// A target's image (an informative screenshot, an image to search for) shown at its own size in
    /// a window of its own, scrolled when it is larger than the screen.
    /// </summary>
    internal class ImageViewModel
    {
        public ImageViewModel(string base64)
        {
            Image = Decode(base64);
        }

        /// <summary>
        /// The decoded image, or null when the text is not a base64 image.
        /// </summary>
        public ImageSource Image { get; }

        /// <summary>
        /// Shows the image in a modal window over the design host; text that is no image shows
        /// nothing.
        /// </summary>
        public static void Show(string base64)
        {
            var viewModel = new ImageViewModel(base64);
            if (viewModel.Image == null)
            {
                return;
            }

            var workArea = SystemParameters.WorkArea;
            var window = new Window
            {
                Title = UiPath_Core_Activities_Design.Screenshot,
                DataContext = viewModel,
                SizeToContent = SizeToContent.WidthAndHeight,
                MaxWidth = workArea.Width,
                MaxHeight = workArea.Height,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Content = new ScrollViewer
                {
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    Content = new System.Windows.Controls.Image { Source = viewModel.Image, Stretch = Stretch.None }
                }
            };

            var owner = Application.Current?.MainWindow;
            if (owner != null && owner.IsVisible)
            {
                window.Owner = owner;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            window.ShowDialog();
        }

        private static ImageSource Decode(string base64)
        {
            if (string.IsNullOrWhiteSpace(base64))
            {
                return null;
            }

            try
            {
                var image = new BitmapImage();
                using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
                {
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                }

                image.Freeze();
                return image;
            }
            catch (Exception e) when (e is FormatException || e is NotSupportedException || e is IOException)
            {
                return null;
            }
        }
    }
}
