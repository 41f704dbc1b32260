using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Reads and changes selectors: the XML fragments, one tag per level, that find a UI element.
    /// </summary>
    internal interface ISelectorService
    {
        /// <summary>
        /// The model of a selector; throws when the text is not a selector.
        /// </summary>
        SelectorModel Create(string selector);

        bool TryCreate(string selector, out SelectorModel model);

        bool TryToXml(string selector, SelectorToXmlOptions options, out string xml);

        /// <summary>
        /// The browser that the selector's top tag names; when asked, a browser named only in part, such as app='chrome*', counts too.
        /// </summary>
        NBrowserType GetBrowserType(string selector, bool allowPartialMatch = false);

        NBrowserType GetBrowserType(SelectorModel selector);

        string GetTitle(string selector);

        string GetTitle(SelectorModel selector);

        /// <summary>
        /// The application of the selector's top tag, without its file extension when asked.
        /// </summary>
        string GetAppName(string selector, bool removeExtension);

        /// <summary>
        /// The application of the selector's top tag, as it is written; false when the selector
        /// names none.
        /// </summary>
        bool TryGetApp(string selector, out string app);

        /// <summary>
        /// Both selectors start in the same top-level window.
        /// </summary>
        bool IsSameParent(string selector, string otherSelector);

        bool IsTopLevel(SelectorTagModel tag);

        /// <summary>
        /// The selector finds a native window: its last tag is a wnd tag.
        /// </summary>
        bool IsWnd(string selector);

        bool IsRemoteDesktopOrApplication(string selector);

        /// <summary>
        /// The selector finds a cell of a table or grid: its last tag has a cell's role or is a
        /// web table cell.
        /// </summary>
        bool IsCell(string selector);

        bool CanSimulateClick(string scopeSelector);

        bool CanSimulatePointOffset(string scopeSelector);

        bool IsSAPSelectorValid(string selector);

        string GetSAPEmbeddedSelector(string selector);

        bool TryChangeBrowserType(string selector, NBrowserType browserType, ref string updatedSelector);

        /// <summary>
        /// The selector with its attributes matched fuzzily.
        /// </summary>
        SelectorModel ToFuzzySelector(string selector);

        /// <summary>
        /// The text check of a fuzzy selector: the selector without it, the text and the method it reads the text by.
        /// </summary>
        FuzzySelectorResult GetFuzzyChecks(string selector);

        /// <summary>
        /// Makes the selector's last tag check the element's text, read by the given method.
        /// </summary>
        SelectorModel UpdateFuzzyChecks(SelectorModel selector, GetTextMethod textMethod, string text);
    }
}
