/*
 * Contract for reading one application's UI: a root node and its screen area, nodes found by
 * point, by parent or by partial selector, and a scrape of a client region.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext
{
	internal interface IApplicationScrapeProvider
	{
		IUiNodeX Application { get; }

		Rectangle ApplicationArea { get; }

		IUiNodeXWithPosition GetNodeFromClientPointAsync(int x, int y, CancellationToken token);

		Task<ScrapeResultModel> ScrapeAsync(Rectangle clientRegion);

		IUiNodeXWithPosition GetParentNode(IUiNodeX nodeX);

		/// <summary>
		/// Both overloads take a TimeoutToken rather than a CancellationToken.
		/// </summary>
		Task<IEnumerable<IUiNodeXWithPosition>> GetNodesByPartialSelectorAsync(string partialSelector, TimeoutToken timeoutToken);

		Task<IEnumerable<IUiNodeXWithPosition>> GetNodesByPartialSelectorAsync(IUiNodeX target, int parentLevel, IEnumerable<string> partialSelectors, TimeoutToken timeoutToken);
	}
}
