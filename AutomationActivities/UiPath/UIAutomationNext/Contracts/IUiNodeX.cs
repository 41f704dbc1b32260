namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// A found UI element, as the activities and services hand it on. UiNodeX wraps the driver node.
	/// </summary>
	public interface IUiNodeX
	{
		bool AutoActivate { get; set; }
	}
}
