/*
 * Combinable flags; All is 7, which is Screenshot, Ocr and NativeScraping together.
 */
using System;

namespace UiPath.UIAutomationNext.Contracts
{
	[Flags]
	internal enum CacheRequirements
	{
		None = 0,
		Screenshot = 1,
		Ocr = 2,
		NativeScraping = 4,
		All = 7
	}
}
