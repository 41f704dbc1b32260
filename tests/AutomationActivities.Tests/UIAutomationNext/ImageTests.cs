using System;
using System.Drawing;
using System.IO;
using UiPath.Core.Activities.Design;
using Xunit;
using CoreImage = UiPath.Core.Image;
using Region = UiPath.Core.Region;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class ImageTests
    {
        /// <summary>
        /// A 40 by 20 image of alternating black and white pixels. The bitmap is disposed on
        /// return.
        /// </summary>
        private static CoreImage Checkerboard()
        {
            using (var bitmap = new Bitmap(40, 20))
            {
                for (var x = 0; x < bitmap.Width; x++)
                {
                    for (var y = 0; y < bitmap.Height; y++)
                    {
                        bitmap.SetPixel(x, y, (x + y) % 2 == 0 ? Color.Black : Color.White);
                    }
                }

                return new CoreImage(bitmap);
            }
        }

        [Fact]
        public void ImageReadBackFromItsBase64HasTheSameHash()
        {
            using (var image = Checkerboard())
            using (var copy = new CoreImage(image.Base64, 0))
            {
                Assert.Equal(image.Hash, copy.Hash);
                Assert.Equal(image.Hash + ".png", copy.GetHashFileName());
                // A null base64 string gives an image whose Base64 is null.
                Assert.Null(new CoreImage(null, 0).Base64);
            }
        }

        private static Size SizeOf(CoreImage image)
        {
            using (var stream = new MemoryStream(Convert.FromBase64String(image.Base64)))
            using (var bitmap = System.Drawing.Image.FromStream(stream))
            {
                return bitmap.Size;
            }
        }

        [Fact]
        public void CropKeepsTheAreaWithinTheClippingRegionAndTheImage()
        {
            using (var image = Checkerboard())
            {
                // The region spans x 5..25 and y 5..15. The clip starts at x 10, which leaves
                // 25-10 = 15 by 10.
                Assert.Equal(new Size(15, 10), SizeOf(image.CropImage(new Region(5, 5, 20, 10), new Region(10, 0, 100, 100))));
                // The region spans x 30..50 and y 15..35. The 40 by 20 image cuts it to 10 by 5.
                Assert.Equal(new Size(10, 5), SizeOf(image.CropImage(new Region(30, 15, 20, 20), null)));
                Assert.Equal(new Size(20, 20), SizeOf(image.CropImage(new Region(10, 5, 10, 10), null, expand: true)));
                // A region wholly outside the image gives null rather than an empty image.
                Assert.Null(image.CropImage(new Region(50, 50, 10, 10), null));
            }
        }
    }
}
