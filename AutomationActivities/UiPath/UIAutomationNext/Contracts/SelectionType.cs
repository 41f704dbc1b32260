/*
 * Kinds of selection; Node is 0, the value when unassigned.
 */
namespace UiPath.UIAutomationNext.Contracts
{
	internal enum SelectionType
	{
		Node,
		Region,
		Window,
		Target,
		Application,
		Topmost,
		Firsttopmost,
		Local,
		Web
	}
}
