/*
 * Holds the application node, area, screenshot, and OCR and native scraping results as ready
 * values, plus a logger, for searches to read.
 */
using Emgu.CV;
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ISearchCache
	{
		IUiNodeX Application { get; }

		Rectangle ApplicationArea { get; }

		Image ApplicationScreenshot { get; }

		ScrapeResultModel OcrResult { get; }

		ScrapeResultModel NativeScrapingResult { get; }

		ILogger Logger { get; }
	}
}
