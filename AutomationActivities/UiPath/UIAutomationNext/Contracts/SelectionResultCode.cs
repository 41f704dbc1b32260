/*
 * InternalError is 0, so an unassigned code reads as an error, not Success.
 */
namespace UiPath.UIAutomationNext.Contracts
{
	internal enum SelectionResultCode
	{
		InternalError,
		Success,
		Canceled,
		BrowserError,
		RdpError,
		ElevatedError,
		NodeFound,
		ComputerVisionCallRequired,
		ElementNotPicked,
		FocusNotChanged
	}
}
