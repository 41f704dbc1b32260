/*
 * Base of every search request here; it carries only a logger.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ISearchRequest
	{
		ILogger Logger { get; }
	}
}
