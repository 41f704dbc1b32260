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
		UIA = 3,
		/// <summary>The plain window strategy that a runtime search asks for outside UIA.</summary>
		Win32 = 4
	}
}
