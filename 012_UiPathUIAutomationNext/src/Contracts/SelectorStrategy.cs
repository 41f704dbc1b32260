using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// Value 2 is skipped; UIA is fixed at 3, so it must not be renumbered.
	/// </summary>
	public enum SelectorStrategy
	{
		[LocalizedDisplayName("SelectorStrategyDefault")]
		Default,
		[LocalizedDisplayName("SelectorStrategyAA")]
		AA,
		[LocalizedDisplayName("SelectorStrategyUIA")]
		UIA = 3
	}
}
