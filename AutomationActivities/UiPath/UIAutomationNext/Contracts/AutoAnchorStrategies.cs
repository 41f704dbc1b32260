/*
 * Combinable flags: a value of 3 means both OCR and Driver.
 */
using System;

namespace UiPath.UIAutomationNext.Contracts
{
	[Flags]
	internal enum AutoAnchorStrategies
	{
		None = 0,
		OCR = 1,
		Driver = 2
	}
}
