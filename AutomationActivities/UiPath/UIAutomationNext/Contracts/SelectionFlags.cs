/*
 * Two selection options; None, which is 0, is also the default value.
 */
namespace UiPath.UIAutomationNext.Contracts
{
	internal enum SelectionFlags
	{
		None = 0,
		EnableAltTab = 1
	}
}
