/*
 * Two string keys as consts, compiled into each caller's code.
 */
namespace UiPath.UIAutomationNext.Enums
{
	internal static class ScrapingOptions
	{
		public const string ScrapingMethod = "scrapingmethod";

		public const string ExtractInfo = "extractinfo";
	}
}
