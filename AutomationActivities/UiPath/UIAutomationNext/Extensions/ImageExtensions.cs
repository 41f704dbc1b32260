using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class ImageExtensions
    {
        /// <summary>
        /// The image as a PNG, in base64; null for no image.
        /// </summary>
        public static string ToBase64(this Image image)
        {
            if (image == null)
            {
                return null;
            }

            using var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return Convert.ToBase64String(stream.ToArray());
        }

        /// <summary>
        /// The image as a PNG in a stream set at its start; null for no image.
        /// </summary>
        public static Stream ToStream(this Image image)
        {
            if (image == null)
            {
                return null;
            }

            var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return stream;
        }
    }
}
