/*
 * Holds a fixed set of attribute keys as shared static instances, each wrapping one string, with
 * From as the way to wrap any other name. A key carries nothing but its name: the private
 * constructor stores it, and both the implicit string conversion and ToString give it back
 * unchanged. Instances are not cached by name, so two keys with the same text can be different
 * objects, and the name rather than the object identifies an attribute.
 */
using System;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// Attribute keys: the static fields below, or any other name through <see cref="From"/>.
	/// Converts implicitly to its string name, so a field can be passed where a string key is
	/// expected.
	/// </summary>
	internal class UiNodeAttribute
	{
		/// <summary>
		/// Each static field is created once, when the class is first used, and every read returns
		/// that same instance. The string is kept exactly as written, with no case folding, so the
		/// casing shown in each field is the key's actual text.
		/// </summary>
		public static readonly UiNodeAttribute ActiveAccessibilityName = new UiNodeAttribute("aaname");

		public static readonly UiNodeAttribute ActiveAccessibilityState = new UiNodeAttribute("aastate");

		public static readonly UiNodeAttribute Application = new UiNodeAttribute("app");

		public static readonly UiNodeAttribute ApplicationId = new UiNodeAttribute("appid");

		public static readonly UiNodeAttribute AppPath = new UiNodeAttribute("apppath");

		public static readonly UiNodeAttribute CommandLineArguments = new UiNodeAttribute("appcmdline");

		public static readonly UiNodeAttribute AutomationId = new UiNodeAttribute("automationid");

		/// <summary>
		/// ClassName is "cls" and WebClass is "class". These are two distinct keys, so choosing the
		/// wrong one yields a different name.
		/// </summary>
		public static readonly UiNodeAttribute ClassName = new UiNodeAttribute("cls");

		public static readonly UiNodeAttribute WebClass = new UiNodeAttribute("class");

		/// <summary>
		/// The three aria fields each include the "aria-" prefix in their own text. No separate
		/// prefix key exists for them.
		/// </summary>
		public static readonly UiNodeAttribute AriaRole = new UiNodeAttribute("aria-role");

		public static readonly UiNodeAttribute AriaLabelledBy = new UiNodeAttribute("aria-labelledby");

		public static readonly UiNodeAttribute AriaRowCount = new UiNodeAttribute("aria-rowcount");

		public static readonly UiNodeAttribute AriaRowIndex = new UiNodeAttribute("aria-rowindex");

		/// <summary>
		/// The style and exstyle keys are separate. One cannot be read to get the other.
		/// </summary>
		public static readonly UiNodeAttribute WindowStyle = new UiNodeAttribute("style");

		public static readonly UiNodeAttribute WindowExStyle = new UiNodeAttribute("exstyle");

		public static readonly UiNodeAttribute TopLayer = new UiNodeAttribute("toplayer");

		public static readonly UiNodeAttribute Popup = new UiNodeAttribute("popup");

		public static readonly UiNodeAttribute Id = new UiNodeAttribute("id");

		public static readonly UiNodeAttribute Identifier = new UiNodeAttribute("identifier");

		public static readonly UiNodeAttribute Tooltip = new UiNodeAttribute("tooltip");

		/// <summary>The steps of a nav tag: how many levels up, and how many siblings forward or back.</summary>
		public static readonly UiNodeAttribute Up = new UiNodeAttribute("up");

		public static readonly UiNodeAttribute Next = new UiNodeAttribute("next");

		public static readonly UiNodeAttribute Prev = new UiNodeAttribute("prev");

		public static readonly UiNodeAttribute Disabled = new UiNodeAttribute("disabled");

		/// <summary>
		/// DriverVersion and RemoteDriverVersions use camelCase. The second is plural in its text
		/// as well as in its field name.
		/// </summary>
		public static readonly UiNodeAttribute DriverVersion = new UiNodeAttribute("driverVersion");

		public static readonly UiNodeAttribute RemoteDriverVersions = new UiNodeAttribute("remoteDriverVersions");

		public static readonly UiNodeAttribute HtmlTag = new UiNodeAttribute("tag");

		public static readonly UiNodeAttribute HtmlIsLeaf = new UiNodeAttribute("isleaf");

		/// <summary>The text of a web element as it shows on the page, hidden parts left out.</summary>
		public static readonly UiNodeAttribute HtmlVisibleInnerText = new UiNodeAttribute("visibleinnertext");

		public static readonly UiNodeAttribute HtmlPlaceholder = new UiNodeAttribute("placeholder");

		/// <summary>Set on a web element that only darkens the page behind a popup.</summary>
		public static readonly UiNodeAttribute PopupOverlay = new UiNodeAttribute("popupoverlay");

		/// <summary>The id the DOM extraction marks a web element with: its session and element ids.</summary>
		public static readonly UiNodeAttribute DomExtractor = new UiNodeAttribute("domextractor");

		/// <summary>
		/// Names from here on mix camelCase ("isMDIChild") with a leading capital ("IsJavaWindow",
		/// "IsUiPathJavaBridgeEnabled"). Each is stored exactly as written.
		/// </summary>
		public static readonly UiNodeAttribute IsMDIChild = new UiNodeAttribute("isMDIChild");

		public static readonly UiNodeAttribute IsMinimized = new UiNodeAttribute("isMinimized");

		public static readonly UiNodeAttribute IsBlockedIEModeTabInEdge = new UiNodeAttribute("isBlockedIEModeTabInEdge");

		public static readonly UiNodeAttribute IsIEWithProtectedMode = new UiNodeAttribute("isIEWithProtectedMode");

		public static readonly UiNodeAttribute IsBrowserExtensionNeeded = new UiNodeAttribute("isBrowserExtensionNeeded");

		public static readonly UiNodeAttribute IsBrowserExtensionInstalled = new UiNodeAttribute("isBrowserExtensionInstalled");

		public static readonly UiNodeAttribute IsBrowserRunningWithMultipleProfiles = new UiNodeAttribute("isBrowserRunningWithMultipleProfiles");

		public static readonly UiNodeAttribute IsExtensionWorkingForBrowserWindow = new UiNodeAttribute("isExtensionWorkingForBrowserWindow");

		public static readonly UiNodeAttribute BrowserName = new UiNodeAttribute("browserName");

		/// <summary>
		/// InnerText is "innerText" with a capital T, but InnerHtml is all lower case
		/// ("innerhtml"). Any code that compares these names with case-sensitive string equality
		/// sees them as written.
		/// </summary>
		public static readonly UiNodeAttribute InnerText = new UiNodeAttribute("innerText");

		public static readonly UiNodeAttribute InnerHtml = new UiNodeAttribute("innerhtml");

		public static readonly UiNodeAttribute IsTabActive = new UiNodeAttribute("isbrowsertabactive");

		public static readonly UiNodeAttribute IsBrowser = new UiNodeAttribute("isbrowser");

		public static readonly UiNodeAttribute HtmlWindowName = new UiNodeAttribute("htmlwindowname");

		public static readonly UiNodeAttribute IsJavaWindow = new UiNodeAttribute("IsJavaWindow");

		public static readonly UiNodeAttribute IsRemoteApplication = new UiNodeAttribute("isremoteapp");

		public static readonly UiNodeAttribute IsRemoteElement = new UiNodeAttribute("isRemoteElement");

		public static readonly UiNodeAttribute IsRemotePluginInstalled = new UiNodeAttribute("isRemotePluginInstalled");

		public static readonly UiNodeAttribute IsRemoteRuntimeRunning = new UiNodeAttribute("isRemoteRuntimeRunning");

		public static readonly UiNodeAttribute IsValidRemoteRuntimeVersion = new UiNodeAttribute("isValidRemoteRuntimeVersion");

		public static readonly UiNodeAttribute IsValidRemoteDriverVersion = new UiNodeAttribute("isValidRemoteDriverVersion");

		public static readonly UiNodeAttribute IsUiPathJavaBridgeEnabled = new UiNodeAttribute("IsUiPathJavaBridgeEnabled");

		public static readonly UiNodeAttribute JREPath = new UiNodeAttribute("jrepath");

		public static readonly UiNodeAttribute Name = new UiNodeAttribute("name");

		public static readonly UiNodeAttribute VirtualName = new UiNodeAttribute("virtualname");

		public static readonly UiNodeAttribute Position = new UiNodeAttribute("position");

		public static readonly UiNodeAttribute Role = new UiNodeAttribute("role");

		public static readonly UiNodeAttribute AppZoomFactor = new UiNodeAttribute("appZoomFactor");

		public static readonly UiNodeAttribute ScaleFactor = new UiNodeAttribute("scaleFactor");

		public static readonly UiNodeAttribute DisplayDpiScaleFactor = new UiNodeAttribute("displayDpiScaleFactor");

		public static readonly UiNodeAttribute Text = new UiNodeAttribute("text");

		public static readonly UiNodeAttribute Title = new UiNodeAttribute("title");

		/// <summary>
		/// The Index key is the short text "idx", not "index".
		/// </summary>
		public static readonly UiNodeAttribute Index = new UiNodeAttribute("idx");

		public static readonly UiNodeAttribute TableRow = new UiNodeAttribute("tableRow");

		public static readonly UiNodeAttribute TableCol = new UiNodeAttribute("tableCol");

		public static readonly UiNodeAttribute BrowserWindowId = new UiNodeAttribute("browserWindowId");

		public static readonly UiNodeAttribute IsTabActiveInWindow = new UiNodeAttribute("isTabActiveInWindow");

		public static readonly UiNodeAttribute BrowserTabIndexInWindow = new UiNodeAttribute("browserTabIndexInWindow");

		public static readonly UiNodeAttribute Type = new UiNodeAttribute("type");

		public static readonly UiNodeAttribute Url = new UiNodeAttribute("url");

		public static readonly UiNodeAttribute HRef = new UiNodeAttribute("href");

		public static readonly UiNodeAttribute Src = new UiNodeAttribute("src");

		public static readonly UiNodeAttribute Alt = new UiNodeAttribute("alt");

		public static readonly UiNodeAttribute FullText = new UiNodeAttribute("fulltext");

		public static readonly UiNodeAttribute CssSelector = new UiNodeAttribute("css-selector");

		public static readonly UiNodeAttribute UiSystemName = new UiNodeAttribute("subsystem");

		public static readonly UiNodeAttribute UiPathWebAutomationFramework = new UiNodeAttribute("uipath-web-automation-framework");

		/// <summary>
		/// WindowHandle is "hwnd" and ProcessId is "pid". The field names differ from their key
		/// text.
		/// </summary>
		public static readonly UiNodeAttribute WindowHandle = new UiNodeAttribute("hwnd");

		public static readonly UiNodeAttribute ProcessId = new UiNodeAttribute("pid");

		public static readonly UiNodeAttribute For = new UiNodeAttribute("for");

		public static readonly UiNodeAttribute Checked = new UiNodeAttribute("checked");

		public static readonly UiNodeAttribute Items = new UiNodeAttribute("items");

		/// <summary>
		/// Ui5Prefix is only "ui5-", the leading text of the five ui5 keys after it. It is
		/// therefore a prefix rather than a full key, and a starts-with test against it matches all
		/// five.
		/// </summary>
		public static readonly UiNodeAttribute Ui5Prefix = new UiNodeAttribute("ui5-");

		public static readonly UiNodeAttribute Ui5Class = new UiNodeAttribute("ui5-class");

		public static readonly UiNodeAttribute Ui5Label = new UiNodeAttribute("ui5-label");

		public static readonly UiNodeAttribute Ui5CellRow = new UiNodeAttribute("ui5-cellrow");

		public static readonly UiNodeAttribute Ui5CellColumn = new UiNodeAttribute("ui5-cellcolumn");

		public static readonly UiNodeAttribute Ui5ColumnLabel = new UiNodeAttribute("ui5-columnlabel");

		public static readonly UiNodeAttribute SapScriptingStatus = new UiNodeAttribute("sapScriptingStatus");

		/// <summary>
		/// The four sapweb keys share the "sapweb-" start, but unlike the ui5 group they have no
		/// separate prefix field.
		/// </summary>
		public static readonly UiNodeAttribute SAPWebId = new UiNodeAttribute("sapweb-id");

		public static readonly UiNodeAttribute SAPWebCellRow = new UiNodeAttribute("sapweb-cellrow");

		public static readonly UiNodeAttribute SAPWebCellColumn = new UiNodeAttribute("sapweb-cellcolumn");

		public static readonly UiNodeAttribute SAPWebColumnTooltip = new UiNodeAttribute("sapweb-columntooltip");

		public static readonly UiNodeAttribute SelectedItem = new UiNodeAttribute("selectedItem");

		/// <summary>
		/// This key is all upper case with underscores, unlike the other names here.
		/// </summary>
		public static readonly UiNodeAttribute WebScrapingCustomId = new UiNodeAttribute("TEXT_CAPTURE_X_CUSTOM_ID");

		/// <summary>
		/// These three keys use the "data-" form that HTML uses for custom element attributes.
		/// </summary>
		public static readonly UiNodeAttribute WebScrapingTopContainerId = new UiNodeAttribute("data-uipath-top-container");

		public static readonly UiNodeAttribute WebScrapingCommonParentId = new UiNodeAttribute("data-uipath-common-parent");

		public static readonly UiNodeAttribute AutoAnchor = new UiNodeAttribute("data-uipath-auto-anchor");

		public static readonly UiNodeAttribute RowCount = new UiNodeAttribute("rowCount");

		public static readonly UiNodeAttribute ColumnCount = new UiNodeAttribute("columnCount");

		/// <summary>
		/// Get-only and assigned only in the constructor, so a key's name never changes after
		/// creation.
		/// </summary>
		public string AttributeName { get; }

		/// <summary>
		/// Being private, the constructor lets instances come only from the static fields above or
		/// from From.
		/// </summary>
		private UiNodeAttribute(string name)
		{
			AttributeName = name;
		}

		/// <summary>
		/// Builds a new object on every call, with no lookup and no check on the name, so null or
		/// empty text is wrapped as is. From("aaname") is a different object from
		/// ActiveAccessibilityName. Because neither Equals nor == is overridden, comparing the two
		/// objects directly tests reference identity; compare their AttributeName values instead.
		/// </summary>
		public static UiNodeAttribute From(string name) => new UiNodeAttribute(name);

		/// <summary>
		/// Lets a key stand wherever a string is expected; for example, string key =
		/// UiNodeAttribute.Index gives "idx". It reads AttributeName from the instance, so
		/// converting a null UiNodeAttribute throws NullReferenceException instead of returning
		/// null.
		/// </summary>
		public static implicit operator string(UiNodeAttribute attribute)
		{
			return attribute.AttributeName;
		}

		/// <summary>
		/// Returns the same text as the implicit conversion, so interpolation gives the bare name;
		/// for example, $"{UiNodeAttribute.ProcessId}" is "pid".
		/// </summary>
		public override string ToString()
		{
			return AttributeName;
		}
	}
}
