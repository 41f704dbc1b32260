/*
 * Selector request that also carries one parent node, text with its reading method, and a
 * design-time area.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ISearchTextBySelectorRequest : ISearchSelectorRequest, ISearchRequest
	{
		IUiNodeX ParentNode { get; }

		string Text { get; }

		GetTextMethod TextMethod { get; }

		Rectangle DesignTimeArea { get; }
	}
}
