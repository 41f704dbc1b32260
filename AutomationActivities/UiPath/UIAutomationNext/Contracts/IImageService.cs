using System.Drawing;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Screen captures and bitmap work for the runtime services. Every bitmap returned is a new
    /// one, which the caller disposes.
    /// </summary>
    internal interface IImageService
    {
        /// <summary>
        /// A capture of the screen area, in screen coordinates.
        /// </summary>
        Bitmap GetScreenshot(Rectangle screenArea);

        /// <summary>
        /// The image whose file content is given in base 64; null when there is none.
        /// </summary>
        Image GetImage(string base64);

        /// <summary>
        /// A copy of the part of the bitmap that the area covers.
        /// </summary>
        Bitmap Clone(Bitmap bitmap, Rectangle area);

        /// <summary>
        /// Like Clone, but null when the area does not lie within the bitmap.
        /// </summary>
        Bitmap CropImage(Bitmap bitmap, Rectangle area);

        /// <summary>
        /// The bottom bitmap joined below the top one at <paramref name="joinRow"/>;
        /// <paramref name="verticalSearch"/> and <paramref name="fixedLowerPart"/> are the heights,
        /// in rows, of the stitching band and of the part of the top bitmap kept at the bottom.
        /// </summary>
        Bitmap Concatenate(Bitmap top, Bitmap bottom, int joinRow, int verticalSearch, int fixedLowerPart);

        /// <summary>
        /// The image, enlarged when it is smaller than the computer vision service reads; null for
        /// no image.
        /// </summary>
        Bitmap EnsureMinimumSize(Image image);

        /// <summary>
        /// Reads an image file as base 64 and its size; false when the file is no readable image.
        /// </summary>
        bool TryLoadImage(string filePath, out string base64, out Size size);
    }
}
