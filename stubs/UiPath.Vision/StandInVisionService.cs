// Stand-in for the vision server that compares screenshots and finds images in them (an outside
// machine-learning server, not here): it compares two images pixel by pixel, and finds no image
// inside another.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Vision
{
    internal class StandInVisionService : IVisionService
    {
        public bool IsSimilar(Bitmap first, Bitmap second, double threshold) => GetSimilarity(first, second, threshold) >= threshold;

        /// <summary>
        /// The share of pixels that are the same in both images; 0 for images of different sizes.
        /// </summary>
        public double GetSimilarity(Bitmap first, Bitmap second, double threshold)
        {
            if (first.Size != second.Size || first.Width * first.Height == 0)
            {
                return 0;
            }

            var firstPixels = GetPixels(first);
            var secondPixels = GetPixels(second);
            return (double)firstPixels.Where((pixel, i) => pixel == secondPixels[i]).Count() / firstPixels.Length;
        }

        /// <summary>
        /// The points, within the part that both images cover, whose pixels differ.
        /// </summary>
        public Point[] GetDifferentPixels(Bitmap first, Bitmap second)
        {
            var firstPixels = GetPixels(first);
            var secondPixels = GetPixels(second);
            var width = System.Math.Min(first.Width, second.Width);
            var height = System.Math.Min(first.Height, second.Height);
            return Enumerable.Range(0, height)
                .SelectMany(y => Enumerable.Range(0, width).Select(x => new Point(x, y)))
                .Where(p => firstPixels[p.Y * first.Width + p.X] != secondPixels[p.Y * second.Width + p.X])
                .ToArray();
        }

        public IEnumerable<IElementMatch> FindAllNoScaling(Bitmap image, Bitmap toFind, double threshold, CancellationToken token) => new IElementMatch[0];

        private static int[] GetPixels(Bitmap bitmap)
        {
            var pixels = new int[bitmap.Width * bitmap.Height];
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (var y = 0; y < bitmap.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * bitmap.Width, bitmap.Width);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            return pixels;
        }
    }
}
