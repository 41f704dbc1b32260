/*
 * Unknown is -1, so default(NodeVisibility), which is 0, reads as Visible.
 */
namespace UiPath.UIAutomationNext.Contracts
{
	internal enum NodeVisibility
	{
		Unknown = -1,
		Visible = 0,
		Hidden = 1,
		Offscreen = 2,
		Partial = 3
	}
}
