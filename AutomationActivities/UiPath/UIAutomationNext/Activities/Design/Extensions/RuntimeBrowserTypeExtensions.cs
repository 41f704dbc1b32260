/*
 * Maps the designer's RuntimeBrowserType to NBrowserType and back, one case per browser plus None;
 * any other value, such as an out-of-range cast integer, throws ArgumentOutOfRangeException in
 * either direction.
 */
using BrowserType = UiPath.UIAutomationNext.Activities.Design.Enums.RuntimeBrowserType;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
	internal static class RuntimeBrowserTypeExtensions
	{
		public static NBrowserType ToBrowserType(this BrowserType runtimeBrowserType)
		{
			return
				runtimeBrowserType switch
				{
					BrowserType.Chrome => NBrowserType.Chrome,
					BrowserType.Firefox => NBrowserType.Firefox,
					BrowserType.Edge => NBrowserType.Edge,
					BrowserType.None => NBrowserType.None,
					_ => throw new System.ArgumentOutOfRangeException()
				};
		}

		/// <summary>
		/// This is the inverse of ToBrowserType, so a round trip returns the starting value for the
		/// four listed members.
		/// </summary>
		public static BrowserType ToRuntimeBrowserType(this NBrowserType browserType)
		{
			return
				browserType switch
				{
					NBrowserType.None => BrowserType.None,
					NBrowserType.Firefox => BrowserType.Firefox,
					NBrowserType.Chrome => BrowserType.Chrome,
					NBrowserType.Edge => BrowserType.Edge,
					_ => throw new System.ArgumentOutOfRangeException()
				};
		}
	}
}
