using System;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// Flags: UiDefault is 3, so TagPerLine | IncludeOmittedAttributes, and XamlDefault is 2, the
	/// same value as IncludeOmittedAttributes.
	/// </summary>
	[Flags]
	internal enum SelectorToXmlOptions
	{
		None = 0,
		TagPerLine = 1,
		IncludeOmittedAttributes = 2,
		UiDefault = 3,
		XamlDefault = 2,
		Default = None,
		Indented = TagPerLine,
		KeepDollar = 4,
		RPA = 8,
		WithHierarchyOnly = 16,
		IncludeVersion = 32,
		/// <summary>The form a fuzzy selector is searched with: the plain one.</summary>
		ForUiaNextFuzzySearch = Default
	}
}
