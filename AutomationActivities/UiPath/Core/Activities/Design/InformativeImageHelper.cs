/*
 * Stores and resolves informative screenshots as PNG files named by image hash, in a
 * ".screenshots" folder under the current working directory. SetImage and SaveImage write an image
 * through SaveFileByHashName and keep only its hash. The getters and IsValid turn a hash back into
 * that path and then load or test the file. The folder is rebuilt from the current directory on
 * each call, so saving and loading only meet when that directory is the same.
 */
using System;
using System.Activities.Presentation.Model;
using System.IO;
using UiPath.Core;

namespace UiPath.Core.Activities.Design
{
    public static class InformativeImageHelper
    {
        private const string _imageFolder = ".screenshots";

        /// <summary>
        /// Method for getting an informative screenshot
        /// </summary>
        /// <param name="informativeScreenshot">Hash used to identify the screenshot file</param>
        public static string GetInformativeScreenshot(string informativeScreenshot)
        {
            // A value that fails the hash pattern is handed back unchanged, so callers may pass
            // either a hash or an already-encoded image; a hash with no file on disk gives null.
            if (!IsImageHash(informativeScreenshot))
            {
                return informativeScreenshot;
            }

            var file = Path.Combine(ImagesFolder(), $"{informativeScreenshot}.png");
            if (File.Exists(file))
            {
                using (var image = new Image())
                {
                    image.LoadFile(file);
                    return image.Base64;
                }
            }
            return null;
        }

        /// <summary>
        /// Method for getting an informative screenshot
        /// </summary>
        /// <param name="informativeScreenshot">Hash used to identify the screenshot file</param>
        public static Image GetInformativeScreenshotImage(string informativeScreenshot)
        {
            if (!IsImageHash(informativeScreenshot))
            {
                return null;
            }
            var file = Path.Combine(ImagesFolder(), $"{informativeScreenshot}.png");

            if (File.Exists(file))
            {
                // Unlike GetInformativeScreenshot, this method does not dispose the loaded image,
                // so ownership passes to the caller.
                var image = new Image();
                image.LoadFile(file);
                return image;
            }

            return null;
        }

        public static bool IsValid(string informativeScreenshot)
        {
            if (!IsImageHash(informativeScreenshot))
            {
                return false;
            }
            var file = Path.Combine(ImagesFolder(), $"{informativeScreenshot}.png");
            return File.Exists(file);
        }

        public static bool IsImageHash(string image)
        {
            // Matches when 32 characters from 0-9 and a-z appear in a row anywhere in the string,
            // so a longer string containing such a run also passes.
            return System.Text.RegularExpressions.Regex.IsMatch(image, "[0-9a-z]{32}");
        }

        public static string ImagesFolder()
        {
            return Path.Combine(Directory.GetCurrentDirectory(), _imageFolder);
        }

        public static void SetImage(ModelItem modelItem, Image image)
        {
            try
            {
                // With no image, or with capture disabled, the property is cleared rather than
                // left pointing at an older hash.
                if (image == null || !Settings.IsScreenshotCaptureEnabled())
                {
                    modelItem.Properties["InformativeScreenshot"].SetValue(null);

                    return;
                }
                image.SaveFileByHashName(Path.Combine(ImagesFolder()));

                modelItem.Properties["InformativeScreenshot"].SetValue(image.Hash);
            }
            catch (Exception ex)
            {
                AppLog.Instance.Info(ex.Message);
            }
        }

        public static string SaveImage(Image image)
        {
            try
            {
                if (image == null)
                {
                    return null;
                }
                image.SaveFileByHashName(Path.Combine(ImagesFolder()));

                return image.Hash;
            }
            catch (Exception ex)
            {
                // Failures are logged at Info and swallowed, and the caller gets null just as if
                // no image had been given.
                AppLog.Instance.Info(ex.Message);

                return null;
            }
        }
    }
}
