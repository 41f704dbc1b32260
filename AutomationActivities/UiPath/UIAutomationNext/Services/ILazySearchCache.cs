/*
 * Like ISearchCache, but the screenshot, OCR and native scraping results are fetched through async
 * methods instead of being read as ready properties.
 */
using System.Drawing;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ILazySearchCache
	{
		IUiNodeX Application { get; }

		Rectangle ApplicationArea { get; }

		Task<Image> GetApplicationScreenshotAsync();

		Task<Image> GetScreenshotAsync(Rectangle clientRegion);

		Task<ScrapeResultModel> GetOcrResultAsync();

		Task<ScrapeResultModel> GetNativeScrapingResultAsync();
	}
}
