/*
 * Combinable flags; 3 enables both fuzzy matching and minimized windows.
 */
using System;

namespace UiPath.UIAutomationNext.Contracts
{
	[Flags]
	internal enum WindowSearchOptions
	{
		None = 0,
		EnableFuzzy = 1,
		EnableMinimizedWindows = 2
	}
}
