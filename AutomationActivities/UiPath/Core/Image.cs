using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;

namespace UiPath.Core
{
    /// <summary>
    /// An image the classic activities capture, find or save: a screenshot of an element, or an
    /// image loaded from a file or from base 64. An image with no bitmap is empty.
    /// </summary>
    public class Image : IDisposable
    {
        private Bitmap _bitmap;

        public Image()
        {
        }

        /// <summary>
        /// A copy of the image, so the caller may dispose its own.
        /// </summary>
        public Image(System.Drawing.Image image)
        {
            _bitmap = image == null ? null : new Bitmap(image);
        }

        /// <param name="base64">The file content of the image (PNG, JPEG, BMP ...) in base 64; null or
        /// empty gives an empty image.</param>
        /// <param name="dpi">The resolution the image was taken at, in dots per inch; 0 when it is
        /// not known.</param>
        public Image(string base64, int dpi)
        {
            Dpi = dpi;
            if (!string.IsNullOrEmpty(base64))
            {
                _bitmap = FromBytes(Convert.FromBase64String(base64));
            }
        }

        private Image(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public int Dpi { get; }

        /// <summary>
        /// The image as PNG, in base 64; null for an empty image.
        /// </summary>
        public string Base64 => _bitmap == null ? null : Convert.ToBase64String(ToPng());

        /// <summary>
        /// The SHA-1 of the image as PNG, in lower-case hexadecimal, which names the file the image
        /// is saved to; null for an empty image.
        /// </summary>
        public string Hash
        {
            get
            {
                if (_bitmap == null)
                {
                    return null;
                }

                using (var sha1 = SHA1.Create())
                {
                    return BitConverter.ToString(sha1.ComputeHash(ToPng())).Replace("-", string.Empty).ToLowerInvariant();
                }
            }
        }

        /// <summary>
        /// Replaces the image with the one in the file.
        /// </summary>
        public void LoadFile(string path)
        {
            var bitmap = FromBytes(File.ReadAllBytes(path));
            _bitmap?.Dispose();
            _bitmap = bitmap;
        }

        /// <summary>
        /// Saves the image in the format of the file's extension: JPEG for .jpg and .jpeg, BMP for
        /// .bmp, PNG for any other.
        /// </summary>
        public void SaveFile(string path)
        {
            if (_bitmap == null)
            {
                throw new InvalidOperationException("The image is empty.");
            }

            _bitmap.Save(path, GetFormat(Path.GetExtension(path)));
        }

        /// <summary>
        /// The part of the image that the area covers, within the clipping region when one is
        /// given; both are in the image's own coordinates. With <paramref name="expand"/>, the area
        /// first grows by half its size on every side, so that what lies around it shows too.
        /// Null when nothing of the area lies within the image.
        /// </summary>
        public Image CropImage(Region area, Region clippingRegion, bool expand = false)
        {
            if (_bitmap == null || area == null)
            {
                return null;
            }

            var rectangle = area.Rectangle;
            if (clippingRegion != null && !clippingRegion.Rectangle.IsEmpty)
            {
                rectangle.Intersect(clippingRegion.Rectangle);
            }

            if (expand)
            {
                rectangle.Inflate(rectangle.Width / 2, rectangle.Height / 2);
            }

            rectangle.Intersect(new Rectangle(Point.Empty, _bitmap.Size));
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
            {
                return null;
            }

            return new Image(_bitmap.Clone(rectangle, _bitmap.PixelFormat));
        }

        /// <summary>
        /// A capture of the screen area.
        /// </summary>
        internal static Image FromScreen(Rectangle area)
        {
            if (area.Width <= 0 || area.Height <= 0)
            {
                return null;
            }

            var bitmap = new Bitmap(area.Width, area.Height, PixelFormat.Format32bppArgb);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(area.Location, Point.Empty, area.Size);
            }

            return new Image(bitmap);
        }

        public void Dispose()
        {
            _bitmap?.Dispose();
            _bitmap = null;
        }

        private byte[] ToPng()
        {
            using (var stream = new MemoryStream())
            {
                _bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static Bitmap FromBytes(byte[] bytes)
        {
            // The stream must outlive a bitmap made straight from it, so the bitmap is copied.
            using (var stream = new MemoryStream(bytes))
            using (var image = System.Drawing.Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        private static ImageFormat GetFormat(string extension)
        {
            switch (extension?.ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                    return ImageFormat.Jpeg;
                case ".bmp":
                    return ImageFormat.Bmp;
                default:
                    return ImageFormat.Png;
            }
        }
    }
}
