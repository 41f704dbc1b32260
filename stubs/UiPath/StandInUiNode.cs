// Stand-in for the native automation driver's node object (the driver's COM server is not here).
// A node points at an element of the stand-in desktop (its tag, attributes, bounds, text and
// children), as do its clones; it answers selectors by those attributes. The driver's other
// operations (input, scraping, browsers, highlighting) act on real applications and throw
// NotSupportedException here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace UiPath
{
    public class StandInUiNode : UiNode
    {
        private readonly Element _element;

        /// <summary>
        /// The tag is the selector tag that matches the node (wnd, ctrl, webctrl ...).
        /// </summary>
        public StandInUiNode(string tag, IDictionary<string, string> attributes, Rectangle bounds = default, string text = null)
            : this(new Element(tag, attributes, bounds, text))
        {
        }

        private StandInUiNode(Element element)
        {
            _element = element;
        }

        public string Tag => _element.Tag;

        public Rectangle Bounds { get => _element.Bounds; set => _element.Bounds = value; }

        public string Text { get => _element.Text; set => _element.Text = value; }

        public StandInUiNode ParentNode => _element.Parent;

        public IReadOnlyList<StandInUiNode> Children => _element.Children;

        public StandInUiNode Add(StandInUiNode child)
        {
            child._element.Parent = this;
            _element.Children.Add(child);
            return this;
        }

        /// <summary>
        /// The element of an XML element of a screen file: the element's name is the selector tag,
        /// its attributes are the node's, but for "text" (its text) and "bounds" (its area on the
        /// screen: x,y,width,height), and its child elements are the node's children.
        /// </summary>
        public static StandInUiNode FromXml(XElement element) => new StandInUiNode(element.Name.LocalName, null).Load(element);

        /// <summary>
        /// Takes the attributes, text, bounds and children of the XML element (as FromXml reads
        /// them) in place of its own; its former children leave the screen.
        /// </summary>
        public StandInUiNode Load(XElement element)
        {
            _element.Attributes.Clear();
            foreach (var attribute in element.Attributes().Where(a => a.Name != "text" && a.Name != "bounds"))
            {
                _element.Attributes[attribute.Name.LocalName] = attribute.Value;
            }

            Text = (string)element.Attribute("text");
            Bounds = ParseBounds((string)element.Attribute("bounds"));
            _element.Children.ForEach(child => child._element.Parent = null);
            _element.Children.Clear();
            foreach (var child in element.Elements())
            {
                Add(FromXml(child));
            }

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
                    return _element.Attributes.TryGetValue(bstrAttr, out var value) ? value : null;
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
                _element.Attributes[bstrAttr] = vValue?.ToString();
            }

            return this;
        }

        public bool HasAttribute(string bstrAttr) => _element.Attributes.ContainsKey(bstrAttr);

        public string[] attributes => _element.Attributes.Keys.ToArray();

        public void GetAllAttributes(out string[] pNames, out object[] pValues)
        {
            pNames = _element.Attributes.Keys.ToArray();
            pValues = _element.Attributes.Values.Cast<object>().ToArray();
        }

        public bool IsValid() => true;

        public bool IsEqual(UiNode pNode) => pNode is StandInUiNode other && other._element == _element;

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
            for (var node = this; node?.ParentNode != null && !node.IsEqual(relativeAncestor); node = node.ParentNode)
            {
                chain.Insert(0, node);
            }

            return string.Concat(chain.Select(n =>
                "<" + n.Tag + string.Concat(n._element.Attributes.Select(a => " " + a.Key + "='" + a.Value + "'")) + " />"));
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

        private IEnumerable<StandInUiNode> Descendants() => _element.Children.SelectMany(c => new[] { c }.Concat(c.Descendants()));

        private static bool IsMatch(string pattern, string value)
        {
            var regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return value != null && Regex.IsMatch(value, regex, RegexOptions.IgnoreCase);
        }

        private static Rectangle ParseBounds(string bounds)
        {
            if (bounds == null)
            {
                return Rectangle.Empty;
            }

            var values = bounds.Split(',').Select(value => int.Parse(value.Trim(), CultureInfo.InvariantCulture)).ToArray();
            return new Rectangle(values[0], values[1], values[2], values[3]);
        }

        /// <summary>
        /// What a node and its clones point at.
        /// </summary>
        private sealed class Element
        {
            public Element(string tag, IDictionary<string, string> attributes, Rectangle bounds, string text)
            {
                Tag = tag;
                Attributes = new Dictionary<string, string>(attributes ?? new Dictionary<string, string>());
                Bounds = bounds;
                Text = text;
            }

            public string Tag { get; }

            public Dictionary<string, string> Attributes { get; }

            public Rectangle Bounds { get; set; }

            public string Text { get; set; }

            public StandInUiNode Parent { get; set; }

            public List<StandInUiNode> Children { get; } = new List<StandInUiNode>();
        }
    }
}
