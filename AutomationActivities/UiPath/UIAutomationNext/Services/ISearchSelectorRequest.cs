/*
 * Shared base for selector searches: the selector string, the application's location, and the
 * candidate parent nodes.
 */
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ISearchSelectorRequest : ISearchRequest
	{
		Point ApplicationLocation { get; }

		string Selector { get; }

		IEnumerable<IUiNodeX> ParentNodes { get; }
	}
}
