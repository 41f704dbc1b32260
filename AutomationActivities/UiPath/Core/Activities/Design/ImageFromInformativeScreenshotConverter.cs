/*
 * Turns a bound screenshot value into a WPF image for the designer. A string recognized as an
 * image hash is loaded from the PNG file of that name in the informative images folder, or
 * replaced by an embedded placeholder picture when that file does not exist. Any other string is
 * decoded from base64 as PNG data. Failures are logged and give null, and ConvertBack always
 * returns null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Converts a base64 encoded string to an image.
    /// </summary>
    public class ImageFromInformativeScreenshotConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                try
                {
                    var str = value as string;

                    MemoryStream stream;
                    if (InformativeImageHelper.IsImageHash(str))
                    {
                        string imagePath = Path.Combine(InformativeImageHelper.ImagesFolder(), str + ".png");
                        if (File.Exists(imagePath))
                        {
                            var bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            // OnLoad reads the whole file during EndInit, so the image does not
                            // keep the file open after it is built.
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.UriSource = new Uri(imagePath);
                            bitmap.EndInit();
                            return bitmap;
                        }
                        else
                        {
                            stream = new MemoryStream();
                            using (var img = GetNoImage())
                                img.Save(stream, ImageFormat.Png);
                            // Rewinds after saving, otherwise the decoder would start reading at
                            // the end of the written data.
                            stream.Position = 0;
                        }
                    }
                    else
                    {
                        // Text that is not valid base64 makes FromBase64String throw; the catch
                        // below logs the message and null is returned.
                        stream = new MemoryStream(System.Convert.FromBase64String(str));
                    }
                    // Only the first frame of the decoded PNG is returned, and OnLoad makes the
                    // decoder read the stream fully here.
                    return new PngBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0];
                }
                catch (Exception ex) { AppLog.Instance.Info(ex.Message); }
            }

            return null;
        }

        /// <summary>
        /// Builds the placeholder picture from an embedded resource; the caller disposes it once it
        /// has been saved into the PNG stream.
        /// </summary>
        private static Bitmap GetNoImage()
        {
            using (var myStream = typeof(ImageFromInformativeScreenshotConverter).Assembly
                .GetManifestResourceStream("UiPath.Core.Activities.Design.Resources.no_image.png"))
            {
                return new Bitmap(myStream);
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
