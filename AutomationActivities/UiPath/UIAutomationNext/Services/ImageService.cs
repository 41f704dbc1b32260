using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Screen captures and bitmap work for the runtime services, over System.Drawing.
    /// </summary>
    internal class ImageService : Contracts.IImageService
    {
        /// <summary>
        /// The smallest width and height, in pixels, that the computer vision service reads.
        /// </summary>
        private const int MinimumCvSize = 50;

        public Bitmap GetScreenshot(Rectangle screenArea)
        {
            var bitmap = new Bitmap(screenArea.Width, screenArea.Height);
            using var graphics = Graphics.FromImage(bitmap);
            graphics.CopyFromScreen(screenArea.Location, Point.Empty, screenArea.Size);
            return bitmap;
        }

        public Image GetImage(string base64)
        {
            if (string.IsNullOrEmpty(base64))
            {
                return null;
            }

            using var stream = new MemoryStream(Convert.FromBase64String(base64));
            using var image = Image.FromStream(stream);
            return new Bitmap(image);
        }

        public Bitmap Clone(Bitmap bitmap, Rectangle area) => bitmap.Clone(area, bitmap.PixelFormat);

        public Bitmap CropImage(Bitmap bitmap, Rectangle area) =>
            new Rectangle(Point.Empty, bitmap.Size).Contains(area) ? Clone(bitmap, area) : null;

        /// <summary>
        /// The top bitmap lacks the rows of the stitching band below its fixed lower part, which
        /// the bottom one holds just above <paramref name="joinRow"/>: the bottom one is drawn from
        /// there on.
        /// </summary>
        public Bitmap Concatenate(Bitmap top, Bitmap bottom, int joinRow, int verticalSearch, int fixedLowerPart)
        {
            var from = Math.Min(bottom.Height, Math.Max(0, joinRow - verticalSearch + fixedLowerPart));
            var result = new Bitmap(Math.Max(top.Width, bottom.Width), top.Height + bottom.Height - from);
            using var graphics = Graphics.FromImage(result);
            graphics.DrawImage(top, new Rectangle(0, 0, top.Width, top.Height), new Rectangle(0, 0, top.Width, top.Height), GraphicsUnit.Pixel);
            graphics.DrawImage(bottom, new Rectangle(0, top.Height, bottom.Width, bottom.Height - from), new Rectangle(0, from, bottom.Width, bottom.Height - from), GraphicsUnit.Pixel);
            return result;
        }

        /// <summary>
        /// A smaller image is scaled up, keeping its proportions, until both sides reach the size.
        /// </summary>
        public Bitmap EnsureMinimumSize(Image image)
        {
            if (image == null)
            {
                return null;
            }

            var scale = Math.Max(1, Math.Max((double)MinimumCvSize / image.Width, (double)MinimumCvSize / image.Height));
            var result = new Bitmap((int)Math.Ceiling(image.Width * scale), (int)Math.Ceiling(image.Height * scale));
            using var graphics = Graphics.FromImage(result);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(image, 0, 0, result.Width, result.Height);
            return result;
        }

        public bool TryLoadImage(string filePath, out string base64, out Size size)
        {
            base64 = null;
            size = Size.Empty;
            try
            {
                var bytes = File.ReadAllBytes(filePath);
                using (var stream = new MemoryStream(bytes))
                using (var image = Image.FromStream(stream))
                {
                    size = image.Size;
                }

                base64 = Convert.ToBase64String(bytes);
                return true;
            }
            catch (Exception e) when (e is IOException or ArgumentException or UnauthorizedAccessException or NotSupportedException or OutOfMemoryException)
            {
                return false;
            }
        }
    }
}
