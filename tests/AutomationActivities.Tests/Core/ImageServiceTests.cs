using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class ImageServiceTests
    {
        private readonly ImageService _service = new ImageService();

        /// <summary>
        /// Builds a 4-pixel-wide bitmap in which each row is filled with one colour, one row per
        /// argument.
        /// </summary>
        private static Bitmap Rows(params Color[] rows)
        {
            var bitmap = new Bitmap(4, rows.Length);
            for (var y = 0; y < rows.Length; y++)
            {
                for (var x = 0; x < 4; x++)
                {
                    bitmap.SetPixel(x, y, rows[y]);
                }
            }

            return bitmap;
        }

        [Fact]
        public void StitchingAddsTheBottomFromTheBandThatTheTopLacks()
        {
            // The stitched image was white, red, green, blue and a footer row; its band was the 2
            // rows above the footer (green, blue), and the top kept all but its last 2 rows. The new
            // screenshot holds the band ending at row 3, then the new yellow row.
            using var top = Rows(Color.White, Color.Red, Color.Green);
            using var bottom = Rows(Color.Black, Color.Green, Color.Blue, Color.Yellow);

            using var stitched = _service.Concatenate(top, bottom, 3, 2, 1);

            // Five rows result: green and blue land at rows 2 and 3, and the new yellow row is
            // last. It is checked at x = 3, so it spans the full width.
            Assert.Equal(5, stitched.Height);
            Assert.Equal(Color.Green.ToArgb(), stitched.GetPixel(0, 2).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), stitched.GetPixel(0, 3).ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), stitched.GetPixel(3, 4).ToArgb());
        }

        [Fact]
        public void AnImageFileIsReadBackFromItsBase64AndAnAreaOutsideIsNotCropped()
        {
            // A unique name, so runs cannot collide. The file is removed in finally.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var bitmap = Rows(Color.Red, Color.Green))
            {
                bitmap.Save(path, ImageFormat.Png);
            }

            try
            {
                Assert.True(_service.TryLoadImage(path, out var base64, out var size));
                Assert.Equal(new Size(4, 2), size);
                using var image = (Bitmap)_service.GetImage(base64);
                // Pixel (1, 1) lies on the second row, which is green.
                Assert.Equal(Color.Green.ToArgb(), image.GetPixel(1, 1).ToArgb());
                // x = 2 with width 4 reaches x = 6, past the 4-pixel width. The crop gives null
                // rather than a clipped image.
                Assert.Null(_service.CropImage(image, new Rectangle(2, 0, 4, 2)));
                Assert.False(_service.TryLoadImage(path + ".missing", out _, out _));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ASmallImageIsEnlargedInProportion()
        {
            using var small = new Bitmap(10, 25);

            // 10 x 25 becomes 50 x 125: both sides are scaled by 5, so the proportions hold.
            using var enlarged = _service.EnsureMinimumSize(small);

            Assert.Equal(new Size(50, 125), enlarged.Size);
            Assert.Null(_service.EnsureMinimumSize(null));
        }
    }
}
