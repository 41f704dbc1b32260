/*
 * Image search request holding the application screenshot, the image to find as a Base64 string,
 * and the match accuracy.
 */
using System.Drawing;
using System.Drawing.Imaging;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Services
{
    internal class SearchImageRequest : SearchRequest, ISearchImageRequest
    {
        public System.Drawing.Image ApplicationScreenshot { get; set; }

        public string ImageToFindBase64 { get; set; }

        public double ImageAccuracy { get; set; }
    }
}
