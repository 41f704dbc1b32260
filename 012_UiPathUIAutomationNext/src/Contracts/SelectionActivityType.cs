namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// Public, so renaming or reordering members changes values outside this assembly.
	/// </summary>
	public enum SelectionActivityType
	{
		None,
		Check,
		CheckState,
		Click,
		ExtractData,
		GetText,
		GoToUrl,
		Highlight,
		Hover,
		KeyboardShortcut,
		NavigateBrowser,
		SelectItem,
		TypeInto,
		TakeScreenshot
	}
}
