/*
 * Two highlight schemes; Default is 0, so an unset value means Default.
 */
namespace UiPath.UIAutomationNext.Contracts
{
	internal enum HighlightColorScheme
	{
		Default,
		TargetAnchor
	}
}
