using System;
using System.Drawing;
using System.IO;
using UiPath.Core.Activities.Design;
using Xunit;
using Image = UiPath.Core.Image;

namespace AutomationActivities.Tests.CoreDesign
{
    public class InformativeScreenshotTests
    {
        /// <summary>
        /// A random pixel gives each run a new hash, so a save never meets a file left by an
        /// earlier run.
        /// </summary>
        private static Image Screenshot()
        {
            using var bitmap = new Bitmap(3, 2);
            var random = new Random();
            bitmap.SetPixel(1, 1, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
            return new Image(bitmap);
        }

        [Fact]
        public void AScreenshotIsKeptUnderItsHashAndReadBackByIt()
        {
            using var image = Screenshot();
            var hash = InformativeImageHelper.SaveImage(image);
            // The image is stored as its hash plus '.png' in the images folder.
            var file = Path.Combine(InformativeImageHelper.ImagesFolder(), hash + ".png");
            try
            {
                Assert.Equal(image.Hash, hash);
                Assert.True(InformativeImageHelper.IsValid(hash));
                Assert.Equal(image.Base64, InformativeImageHelper.GetInformativeScreenshot(hash));
                using var read = InformativeImageHelper.GetInformativeScreenshotImage(hash);
                Assert.Equal(hash, read.Hash);

                // A value that is no hash is the image itself; a hash with no file gives nothing.
                Assert.Equal("iVBORw0KGgo=", InformativeImageHelper.GetInformativeScreenshot("iVBORw0KGgo="));
                Assert.False(InformativeImageHelper.IsValid("iVBORw0KGgo="));
                Assert.Null(InformativeImageHelper.GetInformativeScreenshot(new string('0', 40)));
                // Saving no image gives null.
                Assert.Null(InformativeImageHelper.SaveImage(null));
            }
            finally
            {
                File.Delete(file);
                // The folder is removed only when empty, so files that others keep there stay.
                if (Directory.GetFileSystemEntries(InformativeImageHelper.ImagesFolder()).Length == 0)
                    Directory.Delete(InformativeImageHelper.ImagesFolder());
            }
        }

        [Fact]
        public void AScreenshotAlreadyKeptUnderItsHashIsNotWrittenAgain()
        {
            // A new folder for each run, deleted with everything in it in finally.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            using var image = Screenshot();
            try
            {
                image.SaveFileByHashName(folder);
                var file = Path.Combine(folder, image.GetHashFileName());
                Assert.True(File.Exists(file));

                // The file now holds other content. The second save must leave it alone, so a file
                // already under the hash name is enough to skip writing.
                File.WriteAllText(file, "kept");
                image.SaveFileByHashName(folder);
                Assert.Equal("kept", File.ReadAllText(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
