// Stand-in for the native automation driver's node object (the driver's COM server is not here).
// It holds the element given to it: attributes, bounds, text and children; it answers selectors by
// those attributes. The driver's other operations (input, scraping, browsers, highlighting) act on
// real applications and throw NotSupportedException here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace UiPath
{
    public class StandInUiNode : UiNode
    {
        private readonly Dictionary<string, string> _attributes;
        private readonly List<StandInUiNode> _children = new List<StandInUiNode>();

        /// <summary>
        /// The tag is the selector tag that matches the node (wnd, ctrl, webctrl ...).
        /// </summary>
        public StandInUiNode(string tag, IDictionary<string, string> attributes, Rectangle bounds = default, string text = null)
        {
            Tag = tag;
            _attributes = new Dictionary<string, string>(attributes ?? new Dictionary<string, string>());
            Bounds = bounds;
            Text = text;
        }

        public string Tag { get; }

        public Rectangle Bounds { get; set; }

        public string Text { get; set; }

        public StandInUiNode ParentNode { get; private set; }

        public IReadOnlyList<StandInUiNode> Children => _children;

        public StandInUiNode Add(StandInUiNode child)
        {
            child.ParentNode = this;
            _children.Add(child);
            return this;
        }

        public bool autoActivate { get; set; }

        public int timeout { get; set; }

        public object Get(string bstrAttr)
        {
            switch (bstrAttr)
            {
                case "text":
                    return Text;
                case "x":
                    return Bounds.X;
                case "y":
                    return Bounds.Y;
                case "width":
                    return Bounds.Width;
                case "height":
                    return Bounds.Height;
                case "position":
                    return Bounds;
                default:
                    return _attributes.TryGetValue(bstrAttr, out var value) ? value : null;
            }
        }

        public UiNode Set(string bstrAttr, object vValue)
        {
            if (bstrAttr == "text")
            {
                Text = vValue?.ToString();
            }
            else
            {
                _attributes[bstrAttr] = vValue?.ToString();
            }

            return this;
        }

        public bool HasAttribute(string bstrAttr) => _attributes.ContainsKey(bstrAttr);

        public string[] attributes => _attributes.Keys.ToArray();

        public void GetAllAttributes(out string[] pNames, out object[] pValues)
        {
            pNames = _attributes.Keys.ToArray();
            pValues = _attributes.Values.Cast<object>().ToArray();
        }

        public bool IsValid() => true;

        public bool IsEqual(UiNode pNode) => ReferenceEquals(this, pNode);

        public UiNode Parent() => ParentNode;

        /// <summary>
        /// The top-level window: the ancestor right under the root (the desktop).
        /// </summary>
        public UiNode TopParent()
        {
            var node = this;
            while (node.ParentNode?.ParentNode != null)
            {
                node = node.ParentNode;
            }

            return node;
        }

        /// <summary>
        /// The selector from the top-level window down to this node, one tag per level, with every
        /// attribute of the level.
        /// </summary>
        public string GetSelector(bool refreshSel) => GetRelativeSelector(null);

        /// <summary>
        /// The selector from below the ancestor (the top-level window when none) down to this node.
        /// </summary>
        public string GetRelativeSelector(UiNode relativeAncestor)
        {
            var chain = new List<StandInUiNode>();
            for (var node = this; node?.ParentNode != null && !ReferenceEquals(node, relativeAncestor); node = node.ParentNode)
            {
                chain.Insert(0, node);
            }

            return string.Concat(chain.Select(n =>
                "<" + n.Tag + string.Concat(n._attributes.Select(a => " " + a.Key + "='" + a.Value + "'")) + " />"));
        }

        public UiNode FromSelector(string bstrSelector) => Find(bstrSelector).FirstOrDefault();

        public UiSearchResult FindFirst(UiFindScope scope, string bstrSelector) => new StandInSearchResult(Find(bstrSelector).Take(1));

        public UiSearchResult FindAll(UiFindScope scope, string bstrSelector) => new StandInSearchResult(Find(bstrSelector));

        /// <summary>
        /// Each tag of the selector matches a descendant of the previous match (the first one a
        /// descendant of this node). An attribute value may hold the wildcards * and ?; idx picks
        /// the n-th match of its tag, counting from 1.
        /// </summary>
        public IEnumerable<StandInUiNode> Find(string selector)
        {
            IEnumerable<StandInUiNode> current = new[] { this };
            foreach (var tag in XElement.Parse("<selector>" + selector + "</selector>").Elements())
            {
                var conditions = tag.Attributes().Where(a => a.Name.LocalName != "idx").ToArray();
                var idx = (int?)tag.Attribute("idx");
                current = current.SelectMany(root =>
                {
                    var matches = root.Descendants().Where(n => n.Tag == tag.Name.LocalName && conditions.All(c => IsMatch(c.Value, n.Get(c.Name.LocalName)?.ToString())));
                    return idx.HasValue ? matches.Skip(idx.Value - 1).Take(1) : matches;
                }).ToArray();
            }

            return current;
        }

        public UiNode BringIntoView() => throw new NotSupportedException();
        public UiBrowserDialogScopeCheckResponse BrowserDialogScopeCheck(UiBrowserDialogScopeCheckRequest request) => throw new NotSupportedException();
        public UiBrowserDialogScopeSetupResponse BrowserDialogScopeSetup(UiBrowserDialogScopeSetupRequest request) => throw new NotSupportedException();
        public UiBrowserDialogScopeTeardownResponse BrowserDialogScopeTeardown(UiBrowserDialogScopeTeardownRequest request) => throw new NotSupportedException();
        public void Child(string bstrSelector, ref UiNode ppResult) => throw new NotSupportedException();
        public UiNode Click(int dx, int dy, UiClickType clickType, UiMouseButton mouseBtn, UiInputMethod inputMethod, UiCursorMotionType cursorMotionType, int cursorMotionDurationMs, UiKeyModifier keyModifier) => throw new NotSupportedException();
        public UiNode Click(UiClickProperties clickProperties) => throw new NotSupportedException();
        public UiNode Clone() => throw new NotSupportedException();
        public int ComputeSelectorIndex(UiComputeSelectorIndexRequest request) => throw new NotSupportedException();
        public UiNode DeserializeNode(string json) => throw new NotSupportedException();
        public UiNode DragAndDrop(int x, int y, UiNode pTargetNode, int targetX, int targetY) => throw new NotSupportedException();
        public string ExecuteBrowserDriverRequest(UiBrowserDriverRequest request, string inputJson, bool checkElementValidAndReady) => throw new NotSupportedException();
        public UiNode ExpandClippingRegion(UiDirection direction) => throw new NotSupportedException();
        public UiDataScrapingResult ExtractData(string bstrInputXml) => throw new NotSupportedException();
        public UiDataScrapingMetadata ExtractMetadata(object[] uiColumnDescriptors) => throw new NotSupportedException();
        public UiRegion FindImage(UiImage pImage, double dAccuracy) => throw new NotSupportedException();
        public UiNode FindParentTable() => throw new NotSupportedException();
        public UiSearchResult FindSimilarElements(UiFindScope scope, string nodeID, double minMatchRatio, int maxResults) => throw new NotSupportedException();
        public UiRegion FindString(string bstrText, int nOccurence, UiScrapeOptions pOptions) => throw new NotSupportedException();
        public UiNode FrameParent() => throw new NotSupportedException();
        public UiNode FromDesktop() => throw new NotSupportedException();
        public UiSelectionResult FromFocus() => throw new NotSupportedException();
        UiNode IUiElement2.FromFocus() => throw new NotSupportedException();
        UiNode IUiElement.FromFocus() => throw new NotSupportedException();
        public UiNode FromRelativePoint(int x, int y, UiRelativeTo relTo) => throw new NotSupportedException();
        public UiNode FromRelativePoint(int x, int y, UiRelativeTo relativeTo, UiElementPurpose elementPurpose) => throw new NotSupportedException();
        public UiNode FromScreenPoint(int x, int y) => throw new NotSupportedException();
        public UiNode FromScreenPoint2(int x, int y, int[] skipWnds) => throw new NotSupportedException();
        public UiNode FromScreenRegion(UiRegion pVal) => throw new NotSupportedException();
        public UiNode FromScreenRegion2(UiRegion pVal, int[] skipWnds) => throw new NotSupportedException();
        public UiNode FromWindow(IUiWindow pWnd) => throw new NotSupportedException();
        public UiAttributeInfo[] GetAllAttributes() => throw new NotSupportedException();
        public string[] GetAllItems(bool nativeSelectionOnly) => throw new NotSupportedException();
        public void GetAncestryInfo(out string out_pbstrJsonHierarchy, out object[] out_psarNodeInfos) => throw new NotSupportedException();
        public object[] GetAncestryInfoWithSelectorConstraints(UiNode[] topDownHierarchyConstraint, string selectorStringConstraint, UiAncestryInfoFlags ancestryFlags, out string downTopJson) => throw new NotSupportedException();
        public void GetAncestryInfo_UiEx(out string out_pbstrJsonHierarchy, out object[] out_psarNodeInfos) => throw new NotSupportedException();
        public void GetApplicationWindows(UiApplicationWindowsFilter filter, out object[] appWindows, out UiNode modalWindow) => throw new NotSupportedException();
        public object[] GetAttributeForNodes(object[] inputNodes, string attributeName) => throw new NotSupportedException();
        public IUiBrowser GetBrowser() => throw new NotSupportedException();
        public UiRegion GetCaretPos() => throw new NotSupportedException();
        public void GetDescendants(int nMaxDepthLevel, out int[] out_psarParentIndices, out object[] out_psarNodeInfos) => throw new NotSupportedException();
        public void GetDescendants_UiEx(int nMaxDepthLevel, out int[] out_psarParentIndices, out object[] out_psarNodeInfos) => throw new NotSupportedException();
        public UiSelectionResult GetFocus() => throw new NotSupportedException();
        UiNode IUiElement2.GetFocus() => throw new NotSupportedException();
        UiNode IUiElement.GetFocus() => throw new NotSupportedException();
        public string GetFriendlyName() => throw new NotSupportedException();
        public int GetHwnd() => throw new NotSupportedException();
        public string GetNodePath(UiNode pNode) => throw new NotSupportedException();
        public int GetProcessID() => throw new NotSupportedException();
        public string GetProcessName() => throw new NotSupportedException();
        public UiScrapeOptions GetRecommendedScrapeOptions(UiScrapeOptions userOptions) => throw new NotSupportedException();
        public UiRemoteExtension GetRemoteExtensionType() => throw new NotSupportedException();
        public string GetSelectedItem(bool nativeSelectionOnly) => throw new NotSupportedException();
        public string[] GetSelectedItems(bool nativeSelectionOnly) => throw new NotSupportedException();
        public string[] GetSelectorAttributeNames() => throw new NotSupportedException();
        public void GetSplitSelector(out string uiNodeSelector, out string childName) => throw new NotSupportedException();
        public ActionType[] GetSupportedActions() => throw new NotSupportedException();
        public UiTechnology GetTechnology() => throw new NotSupportedException();
        public IUiWindow GetTopLevelWindow() => throw new NotSupportedException();
        public UiVisibilityLevel GetXRayVisibility(int[] coverWindows) => throw new NotSupportedException();
        public void HideCaret() => throw new NotSupportedException();
        public UiNode Hover(int dx, int dy, UiInputMethod inputMethod, int time, UiCursorMotionType cursorMotionType, int cursorMotionDurationMs) => throw new NotSupportedException();
        public object InjectAndRunDotNet(string assemblyPath, string runtimeVersion, string typeName, string methodName, object[] args) => throw new NotSupportedException();
        public string InjectAndRunJS(string bstrCode, string bstrInputText) => throw new NotSupportedException();
        public string InjectAndRunJS(string jsCode, string inputParameter, UiInjectJsExecutionWorld world) => throw new NotSupportedException();
        public object InvokeActiveX(string methodName, ActiveXInvokeMethod method, object[] args) => throw new NotSupportedException();
        public UiBrowserBlockedByDialogResult IsBrowserBlockedByADialog() => throw new NotSupportedException();

        public UiMobileOCRSetting[] QueryMobileOCRSettings() => throw new NotSupportedException();
        UiRegion IUiElement2.IsBrowserBlockedByADialog() => throw new NotSupportedException();
        UiRegion IUiElement.IsBrowserBlockedByADialog() => throw new NotSupportedException();
        public UiBrowserBlockedByModalResult IsBrowserBlockedByAModal() => throw new NotSupportedException();
        public bool IsElevated() => throw new NotSupportedException();
        public bool IsSamplePartOfANewColumn(UiNode sampleNode, UiDataScrapingColumnDescriptor uiColumnDescriptor) => throw new NotSupportedException();
        public bool MatchSelector(string bstrSelector, bool matchChildren) => throw new NotSupportedException();
        public double[] MatchSelectors(string[] selectors, double[] minMatchRatios) => throw new NotSupportedException();
        public double MatchTopTags(string bstrSelector) => throw new NotSupportedException();
        public UiNode MouseWheel(int dx, int dy, UiInputMethod inputMethod, UiDirection direction, int distance, UiCursorMotionType cursorMotionType, int cursorMotionDurationMs) => throw new NotSupportedException();
        public UiNode Next() => throw new NotSupportedException();
        public UiNode Previous() => throw new NotSupportedException();
        public UiNode Reset() => throw new NotSupportedException();
        public string RunJS(string scriptName, string inputArgs) => throw new NotSupportedException();
        public UiScrapeResult Scrape(UiScrapeOptions pOptions) => throw new NotSupportedException();
        public UiScrapeResult[] ScrapeMultipleNodes(object[] inputNodes, UiScrapeOptions scrapeOptions) => throw new NotSupportedException();
        object[] IUiElement2.ScrapeMultipleNodes(object[] inputNodes, UiScrapeOptions scrapeOptions) => throw new NotSupportedException();
        object[] IUiElement.ScrapeMultipleNodes(object[] inputNodes, UiScrapeOptions scrapeOptions) => throw new NotSupportedException();
        public UiImage Screenshot() => throw new NotSupportedException();
        public UiNode Scroll(UiInputMethod inputMethod, UiScrollType scrollType, UiDirection direction, int Percentage) => throw new NotSupportedException();
        public UiSearchResult[] Search(UiSearchRequest[] requests) => throw new NotSupportedException();
        public UiNode SelectItem(string item, bool nativeSelectionOnly) => throw new NotSupportedException();
        public UiNode SelectItems(string[] items, bool clearSelection, bool nativeSelectionOnly) => throw new NotSupportedException();
        public UiNode SendSapVKey(int vKey) => throw new NotSupportedException();
        public string SerializeNode() => throw new NotSupportedException();
        public UiNode SetFocus() => throw new NotSupportedException();
        public void ShowCaret() => throw new NotSupportedException();
        public void SimulateEvent(UiSimulateEventType eventType, string eventName, string[] argNames, string[] argValues) => throw new NotSupportedException();
        public UiNode StartHighlight(uint dwColor, UiHighlightMode highlightMode) => throw new NotSupportedException();
        public void StopCurrentOperation() => throw new NotSupportedException();
        public UiNode StopHighlight() => throw new NotSupportedException();
        public string TakeWebScreenShot(UiWebScreenShotFormat format) => throw new NotSupportedException();
        public string TaskMiningInfoFromFocus() => throw new NotSupportedException();
        public string TaskMiningInfoFromPoint(int screenX, int screenY) => throw new NotSupportedException();
        public UiNode WaitAttribute(string bstrAttr, object vValue) => throw new NotSupportedException();
        public void WaitDisappear() => throw new NotSupportedException();
        public UiNode WaitForReady(UiWaitForReadyLevels waitLevel) => throw new NotSupportedException();
        public UiNode WaitImage(UiImage pImage, double dAccuracy, bool bAppear) => throw new NotSupportedException();
        public UiNode WriteText(string text, UiInputMethod inputMethod, bool useDeadChars) => throw new NotSupportedException();
        public bool alterIfDisabled { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public bool autoRefresh { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public UiRegion cachedRegion { get => throw new NotSupportedException(); }
        public UiRegion clippingRegion { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int delayBetweenKeys { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public bool instanceAffinity { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public bool nonBlockingInput { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public UiSelectorOptions options { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public bool showDetailedErrorMsg { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public UiSelectorStrategy strategy { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public UiVisibilityLevel visibility { get => throw new NotSupportedException(); }
        public UiWaitForReadyLevels waitForReadyLevel { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        private IEnumerable<StandInUiNode> Descendants() => _children.SelectMany(c => new[] { c }.Concat(c.Descendants()));

        private static bool IsMatch(string pattern, string value)
        {
            var regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return value != null && Regex.IsMatch(value, regex, RegexOptions.IgnoreCase);
        }
    }
}
