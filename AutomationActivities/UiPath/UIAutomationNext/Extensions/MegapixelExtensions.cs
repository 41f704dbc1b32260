using System.Drawing;
using System.Globalization;

namespace UiPath.UIAutomationNext.Extensions
{
    /// <summary>
    /// The size of an image in megapixels, as a number and as the text that the semantic server
    /// reads from its header.
    /// </summary>
    internal static class MegapixelExtensions
    {
        public static double GetMegapixelsAsDouble(this Size size) => (double)size.Width * size.Height / 1_000_000;

        public static string GetMegapixels(this Size size) => size.GetMegapixelsAsDouble().GetMegapixels();

        public static string GetMegapixels(this double megapixels) => megapixels.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
