/*
 * Tag-name string constants; as const, their values compile into each caller, so changing one
 * needs those callers rebuilt.
 */
namespace UiPath.UIAutomationNext.Contracts
{
	internal static class UiTag
	{
		public const string Window = "wnd";

		public const string Html = "html";

		public const string WebCtrl = "webctrl";

		public const string Ctrl = "ctrl";

		public const string Uia = "uia";

		public const string Java = "java";

		public const string Sap = "sap";

		public const string Silverlight = "silverlight";

		public const string Rdp = "rdp";
	}
}
