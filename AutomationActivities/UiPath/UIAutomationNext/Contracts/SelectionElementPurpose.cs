/*
 * Purposes for a selection; Default is 0 and is the unset value.
 */
namespace UiPath.UIAutomationNext.Contracts
{
	internal enum SelectionElementPurpose
	{
		Default,
		GetText,
		WindowOnly,
		SelectItem,
		ActiveX,
		Open,
		Check,
		Auto,
		Target
	}
}
