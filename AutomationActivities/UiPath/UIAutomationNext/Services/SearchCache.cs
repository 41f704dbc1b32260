using System;
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// What the search steps of one search share: the application, its area and what was taken of
    /// it. Disposing it frees the screenshot.
    /// </summary>
    internal sealed class SearchCache : ISearchCache, IDisposable
    {
        public IUiNodeX Application { get; set; }

        public Rectangle ApplicationArea { get; set; }

        public Image ApplicationScreenshot { get; set; }

        public ScrapeResultModel OcrResult { get; set; }

        public ScrapeResultModel NativeScrapingResult { get; set; }

        public ILogger Logger { get; set; }

        public void Dispose()
        {
            ApplicationScreenshot?.Dispose();
            ApplicationScreenshot = null;
        }
    }
}
