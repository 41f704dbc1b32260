/*
 * Shows either one base64-encoded image or every image of an analysis result read from a file,
 * optionally as a topmost window.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal interface IImageViewerService
    {
        Task ShowImage(string base64Image, bool topMost);
        Task ShowAllImagesFromAnalysis(string filePath, string analysisResultId, string startImageId, bool topMost);
    }
}
