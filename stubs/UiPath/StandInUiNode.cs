// Stand-in for the native automation driver's node object (the driver's COM server is not here).
// A node points at an element of the stand-in desktop (its tag, attributes, bounds, text and
// children), as do its clones; it answers selectors by those attributes and does the plain effect
// of the driver's operations on its element: clicks, hovers, drags and wheel turns are recorded in
// its Actions, a click toggles its checked state, typed keys change its text, an item is picked
// among its children; a click and each key typed reach the node monitors (StandInUiNodeMonitor).
// The element last clicked, typed into or given the focus has the focus; a node clipped to a part
// of its element (a text or image found in it) clicks the element at the point of that part; an
// image is found where an element's "image" attribute holds the same picture; a page's screenshot
// is blank.
// Its frame parent and parent table are its nearest ancestors of that tag or role, its node path
// the texts down to a node, its scrape its own and its descendants' texts, and the scraping
// metadata of picked samples (ExtractMetadata) a column a descriptor under their common ancestor.
// SAP GUI keys and ActiveX method calls are recorded in its Actions, an ActiveX property is its
// attribute, a table's cell is a child of its row, SAP Logon's OpenConnection opens a window of
// the connection's name; a set attribute reaches the node monitors. A ctrl+a selection lasts
// from one typing to the next, until a key acts on it.
// A page's nodes hand out its browser (StandInUiBrowser), which keeps its session data, and run
// injected scripts with Jint. Its other operations, which the program does not reach, throw
// NotSupportedException here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UiPath
{
    public class StandInUiNode : UiNode
    {
        private static readonly string[] s_visibilities = { "visible", "hidden", "offscreen", "partial" };
        private static readonly string[] s_controlKeys = { "ctrl", "lctrl", "rctrl" };
        private static readonly string[] s_shortcutKeys = { "ctrl", "lctrl", "rctrl", "alt", "lalt", "ralt", "win", "lwin", "rwin", "hk" };
        private static readonly string[] s_shiftKeys = { "shift", "lshift", "rshift" };

        /// <summary>
        /// A key of typed text: a special key pressed ([k(enter)]), held down ([d(ctrl)]) or released
        /// ([u(ctrl)]), "[[" for "[", or a character.
        /// </summary>
        private static readonly Regex s_keys = new Regex(@"\[(?<action>[kdu])\((?<key>[^)]*)\)\]|\[\[|.", RegexOptions.Singleline);

        /// <summary>
        /// The element last clicked, typed into or given the focus: the driver's focus is one for
        /// the whole machine.
        /// </summary>
        private static StandInUiNode s_focused;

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

        /// <summary>
        /// The actions done on the element, in order, each its name and parameters, for example
        /// "Click(20, 10, 0, 0, 0)".
        /// </summary>
        public IReadOnlyList<string> Actions => _element.Actions;

        public StandInUiNode Add(StandInUiNode child)
        {
            child._element.Parent = this;
            _element.Children.Add(child);
            return this;
        }

        /// <summary>
        /// The element leaves its parent, with its children.
        /// </summary>
        public void Remove()
        {
            ParentNode?._element.Children.RemoveAll(child => child._element == _element);
            _element.Parent = null;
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

        public bool alterIfDisabled { get; set; }

        public int delayBetweenKeys { get; set; }

        public UiSelectorStrategy strategy { get; set; }

        public UiWaitForReadyLevels waitForReadyLevel { get; set; }

        /// <summary>
        /// The part of the element that the node acts on, relative to the element; empty for all of it.
        /// </summary>
        public UiRegion clippingRegion { get; set; } = new StandInRegion(Rectangle.Empty);

        /// <summary>
        /// From the element's "visibility" attribute (visible, hidden, offscreen or partial); visible
        /// without one.
        /// </summary>
        public UiVisibilityLevel visibility => (UiVisibilityLevel)Array.IndexOf(s_visibilities, ((Get("visibility") as string) ?? "visible").ToLowerInvariant());

        public object Get(string bstrAttr)
        {
            switch (bstrAttr)
            {
                case "text":
                    return Text;
                case "fulltext":
                case "innerText":
                case "visibleinnertext":
                    return _element.Attributes.TryGetValue(bstrAttr, out var text) ? text : Text;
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

            StandInUiNodeMonitor.AttributeSet(this, bstrAttr, vValue);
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

        /// <summary>
        /// No actions: the element takes any activity.
        /// </summary>
        public ActionType[] GetSupportedActions() => new ActionType[0];

        public UiTechnology GetTechnology() => default;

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
        /// The nearest ancestor that is a frame: its tag attribute or its role is iframe or frame.
        /// </summary>
        public UiNode FrameParent() => Ancestors().FirstOrDefault(node => node.IsA("iframe", "frame"));

        /// <summary>
        /// The element itself or its nearest ancestor whose tag attribute or role is table.
        /// </summary>
        public UiNode FindParentTable() => new[] { this }.Concat(Ancestors()).FirstOrDefault(node => node.IsA("table"));

        /// <summary>
        /// Its name, else its title, else its text, else its tag.
        /// </summary>
        public string GetFriendlyName() => new[] { Get("name") as string, Get("title") as string, Text, Tag }.First(name => !string.IsNullOrEmpty(name));

        /// <summary>
        /// The texts of the elements from below this element down to the node, joined by "/".
        /// </summary>
        public string GetNodePath(UiNode pNode)
        {
            var node = (StandInUiNode)pNode;
            var chain = new[] { node }.Concat(node.Ancestors()).TakeWhile(item => !item.IsEqual(this)).Reverse();
            return string.Join("/", chain.Select(item => item.Text).Where(text => !string.IsNullOrEmpty(text)));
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
            var chain = PathFrom(relativeAncestor);
            return string.Concat(chain.Select(n =>
                "<" + n.Tag + string.Concat(n._element.Attributes.Select(a => " " + a.Key + "='" + a.Value + "'")) + " />"));
        }

        public UiNode FromSelector(string bstrSelector) => Find(bstrSelector).FirstOrDefault();

        public UiSearchResult FindFirst(UiFindScope scope, string bstrSelector) => new StandInSearchResult(Find(bstrSelector).Take(1));

        public UiSearchResult FindAll(UiFindScope scope, string bstrSelector) => new StandInSearchResult(Find(bstrSelector));

        /// <summary>
        /// Each tag of the selector matches a descendant of the previous match (the first one a
        /// descendant of this node). An attribute value may hold the wildcards * and ?; idx picks
        /// the n-th match of its tag, counting from 1. An empty selector finds nothing.
        /// </summary>
        public IEnumerable<StandInUiNode> Find(string selector) => Find(Tags(selector));

        public UiNode Clone() => new StandInUiNode(_element);

        /// <summary>
        /// The point is relative to the part of the element that the node acts on; a node clipped
        /// to a part clicks the deepest element at the point, as the mouse does. The clicked
        /// element takes the focus.
        /// </summary>
        public UiNode Click(int dx, int dy, UiClickType clickType, UiMouseButton mouseBtn, UiInputMethod inputMethod, UiCursorMotionType cursorMotionType, int cursorMotionDurationMs, UiKeyModifier keyModifier)
        {
            var point = ToScreen(dx, dy);
            var clicked = clippingRegion.width > 0 ? At(this, point, new int[0]) ?? this : this;
            if (StandInUiNodeMonitor.Clicked(clicked, (int)mouseBtn, (int)keyModifier, point.X, point.Y))
            {
                return this;
            }

            s_focused = clicked;
            clicked.Record(nameof(Click), point.X - clicked.Bounds.X, point.Y - clicked.Bounds.Y, clickType, mouseBtn, keyModifier);
            if (clicked.HasAttribute("checked"))
            {
                clicked.Set("checked", clicked.IsChecked() ? "0" : "1");
            }

            return this;
        }

        public UiNode Hover(int dx, int dy, UiInputMethod inputMethod, int time, UiCursorMotionType cursorMotionType, int cursorMotionDurationMs)
        {
            Record(nameof(Hover), dx, dy, time);
            return this;
        }

        public UiNode DragAndDrop(int x, int y, UiNode pTargetNode, int targetX, int targetY)
        {
            Record(nameof(DragAndDrop), x, y, ((StandInUiNode)pTargetNode).GetSelector(false), targetX, targetY);
            return this;
        }

        public UiNode MouseWheel(int dx, int dy, UiInputMethod inputMethod, UiDirection direction, int distance, UiCursorMotionType cursorMotionType, int cursorMotionDurationMs)
        {
            Record(nameof(MouseWheel), dx, dy, direction, distance);
            return this;
        }

        /// <summary>
        /// The keys change the element's text as they type it: a character adds itself (in upper
        /// case while shift is held), but not while ctrl, alt, win or the hot key is held, when
        /// ctrl+a selects the whole text until the next key that acts on it, in this call or a later
        /// one; del and back delete the selected text, else back the last character; the other
        /// special keys type no text. The element takes the focus.
        /// </summary>
        public UiNode WriteText(string text, UiInputMethod inputMethod, bool useDeadChars)
        {
            Record(nameof(WriteText), text);
            s_focused = this;
            var typed = Text ?? string.Empty;
            var held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match key in s_keys.Matches(text))
            {
                var name = key.Groups["key"].Value;
                var character = key.Value == "[[" ? "[" : key.Value;
                var pressed = key.Groups["action"].Value == "k" ? name : key.Groups["action"].Success ? null : character;
                if (pressed != null && StandInUiNodeMonitor.KeyTyped(this, pressed, held))
                {
                    continue;
                }

                switch (key.Groups["action"].Value)
                {
                    case "d":
                        held.Add(name);
                        continue;
                    case "u":
                        held.Remove(name);
                        continue;
                    case "k":
                        if (name.Equals("del", StringComparison.OrdinalIgnoreCase) || name.Equals("back", StringComparison.OrdinalIgnoreCase))
                        {
                            typed = _element.Selected ? string.Empty : name.Equals("back", StringComparison.OrdinalIgnoreCase) && typed.Length > 0 ? typed.Substring(0, typed.Length - 1) : typed;
                            _element.Selected = false;
                        }

                        continue;
                }

                if (held.Overlaps(s_shortcutKeys))
                {
                    _element.Selected |= held.Overlaps(s_controlKeys) && character.Equals("a", StringComparison.OrdinalIgnoreCase);
                    continue;
                }

                typed = (_element.Selected ? string.Empty : typed) + (held.Overlaps(s_shiftKeys) ? character.ToUpperInvariant() : character);
                _element.Selected = false;
            }

            Text = typed;
            return this;
        }

        public UiNode SetFocus()
        {
            s_focused = this;
            return this;
        }

        public UiNode WaitForReady(UiWaitForReadyLevels waitLevel) => this;

        public UiNode StartHighlight(uint dwColor, UiHighlightMode highlightMode) => this;

        public UiNode StopHighlight() => this;

        public UiNode BringIntoView() => this;

        /// <summary>
        /// The items are the texts of the element's children.
        /// </summary>
        public string[] GetAllItems(bool nativeSelectionOnly) => Children.Select(child => child.Text).Where(item => item != null).ToArray();

        /// <summary>
        /// The element's text, when it is one of its items.
        /// </summary>
        public string GetSelectedItem(bool nativeSelectionOnly) => GetAllItems(nativeSelectionOnly).Contains(Text) ? Text : null;

        /// <summary>
        /// The element takes the item's text; an item that it lacks is an error, as for the driver.
        /// </summary>
        public UiNode SelectItem(string item, bool nativeSelectionOnly)
        {
            if (!GetAllItems(nativeSelectionOnly).Contains(item))
            {
                throw new COMException("The element has no item '" + item + "'.");
            }

            Text = item;
            return this;
        }

        public UiNode SendSapVKey(int vKey)
        {
            Record(nameof(SendSapVKey), vKey);
            return this;
        }

        /// <summary>
        /// A call of the SAP GUI control behind the element; its callers name no method kind, so
        /// the arguments tell it: a member without them is a property, the attribute of that name;
        /// GetCell(row, column) is the cell of a table laid out as rows (the element's children,
        /// counting from 0) of cells (each row's children, named by their colName attribute);
        /// OpenConnection(name) opens a session as SAP Logon does, a new window of the element's
        /// application on the desktop, titled with the connection's name, and gives it back; any
        /// other member is a method, recorded in the Actions, that gives nothing back.
        /// </summary>
        public object InvokeActiveX(string methodName, ActiveXInvokeMethod method, object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return Get(methodName);
            }

            if (methodName == "GetCell")
            {
                return Children.ElementAtOrDefault(Convert.ToInt32(args[0]))?.Children.FirstOrDefault(cell => Equals(cell.Get("colName"), args[1]));
            }

            if (methodName == "OpenConnection")
            {
                var session = new StandInUiNode("wnd", _element.Attributes.Where(a => a.Key == "app" || a.Key == "pid").ToDictionary(a => a.Key, a => a.Value), Bounds);
                session._element.Attributes["title"] = Convert.ToString(args[0], CultureInfo.InvariantCulture);
                Desktop().Add(session);
                return session;
            }

            Record(methodName, args);
            return null;
        }

        /// <summary>
        /// The descendants of the selector's last tag under the elements that its other tags find,
        /// best first, whose share of the last tag's matching attributes is at least the ratio; at
        /// most maxResults of them, when it is above 0.
        /// </summary>
        public UiSearchResult FindSimilarElements(UiFindScope scope, string nodeID, double minMatchRatio, int maxResults)
        {
            var tags = Tags(nodeID);
            if (tags.Length == 0)
            {
                return new StandInSearchResult(Enumerable.Empty<StandInUiNode>());
            }

            var last = tags[tags.Length - 1];
            var roots = tags.Length == 1 ? new[] { this } : Find(tags.Take(tags.Length - 1));
            var similar = roots.SelectMany(root => root.Descendants()).Distinct()
                .Where(node => node.Tag == last.Name.LocalName)
                .Select(node => (Node: node, Ratio: node.MatchRatio(last)))
                .Where(match => match.Ratio >= minMatchRatio)
                .OrderByDescending(match => match.Ratio)
                .Select(match => match.Node);
            return new StandInSearchResult(maxResults > 0 ? similar.Take(maxResults) : similar);
        }

        /// <summary>
        /// For each selector, the share of its last tag's attributes that the element matches (0 for
        /// another tag), or 0 below the selector's minimum ratio.
        /// </summary>
        public double[] MatchSelectors(string[] selectors, double[] minMatchRatios) => selectors.Select((selector, i) =>
        {
            var tags = Tags(selector);
            var ratio = tags.Length == 0 ? 0 : MatchRatio(tags[tags.Length - 1]);
            return ratio >= minMatchRatios[i] ? ratio : 0;
        }).ToArray();

        public UiScrapeOptions GetRecommendedScrapeOptions(UiScrapeOptions userOptions) => userOptions;

        /// <summary>
        /// The texts of the element and its descendants, one a line, in the screen's order.
        /// </summary>
        public UiScrapeResult Scrape(UiScrapeOptions pOptions) =>
            new StandInScrapeResult(string.Join(Environment.NewLine, new[] { this }.Concat(Descendants()).Select(node => node.Text).Where(text => !string.IsNullOrEmpty(text))));

        /// <summary>
        /// The area, relative to this element, of the descendant whose text holds the string, the
        /// occurrence-th such one counting from 1; null when there is none.
        /// </summary>
        public UiRegion FindString(string bstrText, int nOccurence, UiScrapeOptions pOptions)
        {
            return AreaOf(Descendants().Where(node => node.Text != null && node.Text.Contains(bstrText)).Skip(Math.Max(nOccurence, 1) - 1).FirstOrDefault());
        }

        /// <summary>
        /// The area, relative to this element, of the first descendant whose "image" attribute (a
        /// picture's file content in base 64) holds the same pixels as the image; null when there
        /// is none.
        /// </summary>
        public UiRegion FindImage(UiImage pImage, double dAccuracy)
        {
            var pixels = Pixels(((StandInUiImage)pImage).Base64);
            return AreaOf(Descendants().FirstOrDefault(node => node.Get("image") is string image && Pixels(image).SequenceEqual(pixels)));
        }

        /// <summary>
        /// The rows of an extraction's columns under this element: a column's cells are the
        /// descendants of its sample tags' name that have the attributes which all its samples
        /// share, read from the column's "attr" (text by default); row n holds the n-th cell of
        /// each column, under the column's name. Metadata that extracts nothing (a highlight
        /// command) has no result.
        /// </summary>
        public UiDataScrapingResult ExtractData(string bstrInputXml)
        {
            var extract = XElement.Parse(bstrInputXml);
            if (extract.Name.LocalName != "extract")
            {
                return null;
            }

            var columns = extract.Elements("column").Select((column, i) => (
                Name: string.IsNullOrEmpty((string)column.Attribute("name")) ? "Column" + (i + 1) : (string)column.Attribute("name"),
                Attribute: (string)column.Attribute("attr") ?? "text",
                Cells: Cells(column.Elements().ToArray()))).ToArray();
            var rows = Enumerable.Range(0, columns.Select(column => column.Cells.Length).DefaultIfEmpty(0).Max()).Select(row => new XElement("row",
                columns.Where(column => row < column.Cells.Length).Select(column => new XElement(XmlConvert.EncodeLocalName(column.Name), column.Cells[row].Get(column.Attribute)))));
            return new StandInScrapingResult(new XElement("extract", rows).ToString(SaveOptions.DisableFormatting), columns.Select(column => column.Cells).ToArray());
        }

        /// <summary>
        /// Each descriptor is the array of a column's sample nodes: the metadata that ExtractData
        /// reads holds a column a descriptor, its samples' tags with their attributes, and is read
        /// from the nearest ancestor of this element that holds all the samples.
        /// </summary>
        public UiDataScrapingMetadata ExtractMetadata(object[] uiColumnDescriptors)
        {
            var columns = uiColumnDescriptors.Select(descriptor => ((UiNode[])descriptor).Cast<StandInUiNode>().ToArray()).ToArray();
            var container = Ancestors().FirstOrDefault(ancestor => columns.SelectMany(column => column).All(sample => sample.Ancestors().Any(above => above.IsEqual(ancestor))));
            var extract = new XElement("extract", columns.Select(column => new XElement("column", column.Select(sample => sample.SelectorTag()))));
            return new StandInScrapingMetadata(container, extract.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// JSON that holds the element's selector from the desktop, each tag with its idx.
        /// </summary>
        public string SerializeNode() => JsonConvert.SerializeObject(new { selector = PathSelector() });

        /// <summary>
        /// The element of the selector that the serialized node holds, on this element's desktop.
        /// </summary>
        public UiNode DeserializeNode(string json) => Desktop().FromSelector((string)JObject.Parse(json)["selector"]);

        public UiNode FromScreenPoint(int x, int y) => FromScreenPoint2(x, y, new int[0]);

        /// <summary>
        /// The deepest element at the point, outside the windows whose handles (hwnd) are skipped;
        /// of elements at the same place, the one earlier in the screen file is in front.
        /// </summary>
        public UiNode FromScreenPoint2(int x, int y, int[] skipWnds) => At(this, new Point(x, y), skipWnds);

        /// <summary>
        /// The deepest element at the point, which is relative to the part of the element that the
        /// node acts on, as FromScreenPoint2 hits.
        /// </summary>
        public UiNode FromRelativePoint(int x, int y, UiRelativeTo relativeTo, UiElementPurpose elementPurpose) => At(this, ToScreen(x, y), new int[0]);

        /// <summary>
        /// The desktop's windows with the app and pid of this element's window; the modal window is
        /// the one of them whose "modal" attribute is 1, else null.
        /// </summary>
        public void GetApplicationWindows(UiApplicationWindowsFilter filter, out object[] appWindows, out UiNode modalWindow)
        {
            var window = (StandInUiNode)TopParent();
            var windows = Desktop().Children.Where(w => new[] { "app", "pid" }.All(a => string.Equals(w.Get(a) as string, window.Get(a) as string, StringComparison.OrdinalIgnoreCase))).ToArray();
            appWindows = windows.ToArray<object>();
            modalWindow = windows.FirstOrDefault(w => w.Get("modal") as string == "1");
        }

        /// <summary>
        /// The element last clicked, typed into or given the focus, while it is on this element's
        /// desktop; else null.
        /// </summary>
        UiNode IUiElement.GetFocus() => s_focused != null && s_focused.Desktop().IsEqual(Desktop()) ? s_focused : null;

        /// <summary>
        /// Whether the selector, searched from the desktop as Find searches it, finds this element.
        /// </summary>
        public bool MatchSelector(string bstrSelector, bool matchChildren) => Desktop().Find(bstrSelector).Any(IsEqual);

        public bool IsElevated() => false;

        public int GetProcessID() => int.TryParse(Get("pid") as string, out var processId) ? processId : 0;

        /// <summary>
        /// A blank PNG image of the element's size, in base 64.
        /// </summary>
        public string TakeWebScreenShot(UiWebScreenShotFormat format)
        {
            using (var image = new Bitmap(Math.Max(Bounds.Width, 1), Math.Max(Bounds.Height, 1)))
            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// The browser of the page that the node is in: the page is the node's outermost html
        /// element, right under its window or on the desktop (a window's is its last page); null
        /// for a node in no page. The page keeps its browser, and so its history.
        /// </summary>
        public IUiBrowser GetBrowser()
        {
            var page = Page();
            return page == null ? null : page._element.Browser ??= new StandInUiBrowser(page);
        }

        /// <summary>
        /// The browser of the node's page answers whether a dialog blocks it; null for a node in no page.
        /// </summary>
        public UiBrowserBlockedByDialogResult IsBrowserBlockedByADialog() => (StandInUiBrowser)GetBrowser();

        /// <summary>
        /// The page's session data: SetBrowserData keeps its JSON, GetBrowserData gives it back
        /// ("null" when none). The page holds no scripts of the driver's and loads none: ExecuteScript
        /// answers that it could not find the script, LoadScript that it failed.
        /// </summary>
        public string ExecuteBrowserDriverRequest(UiBrowserDriverRequest request, string inputJson, bool checkElementValidAndReady)
        {
            var browser = (StandInUiBrowser)GetBrowser() ?? throw new COMException("The element is in no browser page.");
            switch (request)
            {
                case UiBrowserDriverRequest.SetBrowserData:
                    browser.SessionData = inputJson;
                    return "null";
                case UiBrowserDriverRequest.GetBrowserData:
                    return browser.SessionData ?? "null";
                case UiBrowserDriverRequest.ExecuteScript:
                    return JsonConvert.SerializeObject(new UiBrowserDriverRequestsExecutor.ExecuteScriptResponse { RetCode = UiBrowserDriverRequestsExecutor.ExecuteScriptRetCode.CouldNotFindScriptId });
                case UiBrowserDriverRequest.LoadScript:
                    return JsonConvert.SerializeObject(new UiBrowserDriverRequestsExecutor.LoadScriptResponse { ErrorMessage = "The page loads no scripts of the driver's." });
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Runs the script, a function of the element and the input (function (element, input)
        /// {...}), with Jint: the element is an object of its attributes and its text, the input the
        /// string given. Gives back what the function returns, as a string; null for nothing.
        /// </summary>
        public string InjectAndRunJS(string jsCode, string inputParameter, UiInjectJsExecutionWorld world)
        {
            var element = new JObject(_element.Attributes.Select(attribute => new JProperty(attribute.Key, attribute.Value))) { ["text"] = Text };
            var engine = new Jint.Engine();
            var result = engine.Invoke(engine.Evaluate("(" + jsCode + ")"), new Jint.Native.Json.JsonParser(engine).Parse(element.ToString()), inputParameter);
            return result.Type is Jint.Runtime.Types.Null or Jint.Runtime.Types.Undefined ? null : result.ToString();
        }

        public UiBrowserDialogScopeCheckResponse BrowserDialogScopeCheck(UiBrowserDialogScopeCheckRequest request) => throw new NotSupportedException();
        public UiBrowserDialogScopeSetupResponse BrowserDialogScopeSetup(UiBrowserDialogScopeSetupRequest request) => throw new NotSupportedException();
        public UiBrowserDialogScopeTeardownResponse BrowserDialogScopeTeardown(UiBrowserDialogScopeTeardownRequest request) => throw new NotSupportedException();
        public void Child(string bstrSelector, ref UiNode ppResult) => throw new NotSupportedException();
        public UiNode Click(UiClickProperties clickProperties) => throw new NotSupportedException();
        public int ComputeSelectorIndex(UiComputeSelectorIndexRequest request) => throw new NotSupportedException();
        public UiNode ExpandClippingRegion(UiDirection direction) => throw new NotSupportedException();
        public UiNode FromDesktop() => throw new NotSupportedException();
        public UiSelectionResult FromFocus() => throw new NotSupportedException();
        UiNode IUiElement2.FromFocus() => throw new NotSupportedException();
        UiNode IUiElement.FromFocus() => throw new NotSupportedException();
        public UiNode FromRelativePoint(int x, int y, UiRelativeTo relTo) => throw new NotSupportedException();
        public UiNode FromScreenRegion(UiRegion pVal) => throw new NotSupportedException();
        public UiNode FromScreenRegion2(UiRegion pVal, int[] skipWnds) => throw new NotSupportedException();
        public UiNode FromWindow(IUiWindow pWnd) => throw new NotSupportedException();
        public UiAttributeInfo[] GetAllAttributes() => throw new NotSupportedException();
        public void GetAncestryInfo(out string out_pbstrJsonHierarchy, out object[] out_psarNodeInfos) => throw new NotSupportedException();
        public object[] GetAncestryInfoWithSelectorConstraints(UiNode[] topDownHierarchyConstraint, string selectorStringConstraint, UiAncestryInfoFlags ancestryFlags, out string downTopJson) => throw new NotSupportedException();
        public void GetAncestryInfo_UiEx(out string out_pbstrJsonHierarchy, out object[] out_psarNodeInfos) => throw new NotSupportedException();
        public object[] GetAttributeForNodes(object[] inputNodes, string attributeName) => throw new NotSupportedException();
        public UiRegion GetCaretPos() => throw new NotSupportedException();
        public void GetDescendants(int nMaxDepthLevel, out int[] out_psarParentIndices, out object[] out_psarNodeInfos) => throw new NotSupportedException();
        public void GetDescendants_UiEx(int nMaxDepthLevel, out int[] out_psarParentIndices, out object[] out_psarNodeInfos) => throw new NotSupportedException();
        public UiSelectionResult GetFocus() => throw new NotSupportedException();
        UiNode IUiElement2.GetFocus() => throw new NotSupportedException();
        public int GetHwnd() => throw new NotSupportedException();
        public string GetProcessName() => throw new NotSupportedException();
        public UiRemoteExtension GetRemoteExtensionType() => throw new NotSupportedException();
        public string[] GetSelectedItems(bool nativeSelectionOnly) => throw new NotSupportedException();
        public string[] GetSelectorAttributeNames() => throw new NotSupportedException();
        public void GetSplitSelector(out string uiNodeSelector, out string childName) => throw new NotSupportedException();
        public IUiWindow GetTopLevelWindow() => throw new NotSupportedException();
        public UiVisibilityLevel GetXRayVisibility(int[] coverWindows) => throw new NotSupportedException();
        public void HideCaret() => throw new NotSupportedException();
        public object InjectAndRunDotNet(string assemblyPath, string runtimeVersion, string typeName, string methodName, object[] args) => throw new NotSupportedException();
        public string InjectAndRunJS(string bstrCode, string bstrInputText) => throw new NotSupportedException();

        public UiMobileOCRSetting[] QueryMobileOCRSettings() => throw new NotSupportedException();
        UiRegion IUiElement2.IsBrowserBlockedByADialog() => throw new NotSupportedException();
        UiRegion IUiElement.IsBrowserBlockedByADialog() => throw new NotSupportedException();
        public UiBrowserBlockedByModalResult IsBrowserBlockedByAModal() => throw new NotSupportedException();
        public bool IsSamplePartOfANewColumn(UiNode sampleNode, UiDataScrapingColumnDescriptor uiColumnDescriptor) => throw new NotSupportedException();
        public double MatchTopTags(string bstrSelector) => throw new NotSupportedException();
        public UiNode Next() => throw new NotSupportedException();
        public UiNode Previous() => throw new NotSupportedException();
        public UiNode Reset() => throw new NotSupportedException();
        public string RunJS(string scriptName, string inputArgs) => throw new NotSupportedException();
        public UiScrapeResult[] ScrapeMultipleNodes(object[] inputNodes, UiScrapeOptions scrapeOptions) => throw new NotSupportedException();
        object[] IUiElement2.ScrapeMultipleNodes(object[] inputNodes, UiScrapeOptions scrapeOptions) => throw new NotSupportedException();
        object[] IUiElement.ScrapeMultipleNodes(object[] inputNodes, UiScrapeOptions scrapeOptions) => throw new NotSupportedException();
        public UiImage Screenshot() => throw new NotSupportedException();
        public UiNode Scroll(UiInputMethod inputMethod, UiScrollType scrollType, UiDirection direction, int Percentage) => throw new NotSupportedException();
        public UiSearchResult[] Search(UiSearchRequest[] requests) => throw new NotSupportedException();
        public UiNode SelectItems(string[] items, bool clearSelection, bool nativeSelectionOnly) => throw new NotSupportedException();
        public void ShowCaret() => throw new NotSupportedException();
        public void SimulateEvent(UiSimulateEventType eventType, string eventName, string[] argNames, string[] argValues) => throw new NotSupportedException();
        public void StopCurrentOperation() => throw new NotSupportedException();
        public string TaskMiningInfoFromFocus() => throw new NotSupportedException();
        public string TaskMiningInfoFromPoint(int screenX, int screenY) => throw new NotSupportedException();
        public UiNode WaitAttribute(string bstrAttr, object vValue) => throw new NotSupportedException();
        public void WaitDisappear() => throw new NotSupportedException();
        public UiNode WaitImage(UiImage pImage, double dAccuracy, bool bAppear) => throw new NotSupportedException();
        public bool autoRefresh { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public UiRegion cachedRegion { get => throw new NotSupportedException(); }
        public bool instanceAffinity { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public bool nonBlockingInput { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public UiSelectorOptions options { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public bool showDetailedErrorMsg { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        internal IEnumerable<StandInUiNode> Descendants() => _element.Children.SelectMany(c => new[] { c }.Concat(c.Descendants()));

        private IEnumerable<StandInUiNode> Ancestors()
        {
            for (var node = ParentNode; node != null; node = node.ParentNode)
            {
                yield return node;
            }
        }

        /// <summary>
        /// Whether the element's tag attribute or role is one of the kinds.
        /// </summary>
        private bool IsA(params string[] kinds) => kinds.Any(kind => kind.Equals(Get("tag") as string, StringComparison.OrdinalIgnoreCase) || kind.Equals(Get("role") as string, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The element's level of a selector: its tag with all its attributes.
        /// </summary>
        private XElement SelectorTag() => new XElement(Tag, _element.Attributes.Select(a => new XAttribute(a.Key, a.Value)));

        private static bool IsMatch(string pattern, string value)
        {
            var regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return value != null && Regex.IsMatch(value, regex, RegexOptions.IgnoreCase);
        }

        private static XElement[] Tags(string selector) =>
            string.IsNullOrWhiteSpace(selector) ? new XElement[0] : XElement.Parse("<selector>" + selector + "</selector>").Elements().ToArray();

        private static XAttribute[] Conditions(XElement tag) => tag.Attributes().Where(a => a.Name.LocalName != "idx").ToArray();

        private IEnumerable<StandInUiNode> Find(IEnumerable<XElement> tags)
        {
            IEnumerable<StandInUiNode> current = new[] { this };
            var any = false;
            foreach (var tag in tags)
            {
                any = true;
                var idx = (int?)tag.Attribute("idx");
                current = current.SelectMany(root =>
                {
                    var matches = root.Matches(tag);
                    return idx.HasValue ? matches.Skip(idx.Value - 1).Take(1) : matches;
                }).ToArray();
            }

            return any ? current : Enumerable.Empty<StandInUiNode>();
        }

        private IEnumerable<StandInUiNode> Matches(XElement tag) =>
            Descendants().Where(node => node.Tag == tag.Name.LocalName && Conditions(tag).All(c => IsMatch(c.Value, node.Get(c.Name.LocalName)?.ToString())));

        /// <summary>
        /// The share of the tag's attributes that the element matches; 0 for another tag, 1 for a
        /// tag without attributes.
        /// </summary>
        private double MatchRatio(XElement tag)
        {
            if (Tag != tag.Name.LocalName)
            {
                return 0;
            }

            var conditions = Conditions(tag);
            return conditions.Length == 0 ? 1 : conditions.Count(c => IsMatch(c.Value, Get(c.Name.LocalName)?.ToString())) / (double)conditions.Length;
        }

        /// <summary>
        /// The descendants of the samples' tag name that have every attribute on which all samples agree.
        /// </summary>
        private StandInUiNode[] Cells(XElement[] samples)
        {
            if (samples.Length == 0)
            {
                return new StandInUiNode[0];
            }

            var shared = Conditions(samples[0]).Where(c => samples.All(sample => (string)sample.Attribute(c.Name) == c.Value));
            return Matches(new XElement(samples[0].Name, shared)).ToArray();
        }

        /// <summary>
        /// The selector from the desktop down to the element: each level's tag with its attributes
        /// and its place (idx) among the elements that the tag finds under the level above.
        /// </summary>
        private string PathSelector() => string.Concat(PathFrom(null).Select(node =>
        {
            var tag = node.SelectorTag();
            tag.Add(new XAttribute("idx", node.ParentNode.Matches(tag).ToList().FindIndex(match => match.IsEqual(node)) + 1));
            return tag.ToString();
        }));

        /// <summary>
        /// The element and its ancestors below the ancestor (the desktop when none), from the top down.
        /// </summary>
        private IEnumerable<StandInUiNode> PathFrom(UiNode ancestor) =>
            new[] { this }.Concat(Ancestors()).TakeWhile(node => node.ParentNode != null && !node.IsEqual(ancestor)).Reverse();

        /// <summary>
        /// The outermost html element among the node and its ancestors, when it is right under the
        /// top-level window or is one; for the top-level window, its last html child.
        /// </summary>
        private StandInUiNode Page()
        {
            if (ParentNode == null)
            {
                return null;
            }

            var top = (StandInUiNode)TopParent();
            if (top.Tag == "html" || IsEqual(top))
            {
                return top.Tag == "html" ? top : top.Children.LastOrDefault(child => child.Tag == "html");
            }

            var node = this;
            while (!node.ParentNode.IsEqual(top))
            {
                node = node.ParentNode;
            }

            return node.Tag == "html" ? node : null;
        }

        private bool IsChecked() => Get("checked") is string value && (value == "1" || value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The screen point of a point relative to the part of the element that the node acts on.
        /// </summary>
        private Point ToScreen(int x, int y) => new Point(Bounds.X + clippingRegion.x + x, Bounds.Y + clippingRegion.y + y);

        /// <summary>
        /// The root above the element: the desktop, while the element is on it.
        /// </summary>
        internal StandInUiNode Desktop() => ParentNode?.Desktop() ?? this;

        private UiRegion AreaOf(StandInUiNode node) =>
            node == null ? null : new StandInRegion(new Rectangle(node.Bounds.X - Bounds.X, node.Bounds.Y - Bounds.Y, node.Bounds.Width, node.Bounds.Height));

        /// <summary>
        /// The size of a picture and the colour of each of its pixels, from its file content in base 64.
        /// </summary>
        private static int[] Pixels(string base64)
        {
            using (var bitmap = new Bitmap(new MemoryStream(Convert.FromBase64String(base64))))
            {
                return new[] { bitmap.Width, bitmap.Height }.Concat(Enumerable.Range(0, bitmap.Width * bitmap.Height).Select(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width).ToArgb())).ToArray();
            }
        }

        private void Record(string action, params object[] parameters) => _element.Actions.Add(action + "(" + string.Join(", ", parameters) + ")");

        private static StandInUiNode At(StandInUiNode parent, Point point, int[] skipWnds) => parent.Children
            .Where(child => child.Bounds.Contains(point) && !skipWnds.Contains(child.Get("hwnd") is string handle && int.TryParse(handle, out var hwnd) ? hwnd : 0))
            .Select(child => At(child, point, skipWnds) ?? child)
            .FirstOrDefault();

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

            /// <summary>
            /// Whether the whole text is selected (by ctrl+a).
            /// </summary>
            public bool Selected { get; set; }

            public StandInUiNode Parent { get; set; }

            public List<StandInUiNode> Children { get; } = new List<StandInUiNode>();

            public List<string> Actions { get; } = new List<string>();

            public StandInUiBrowser Browser { get; set; }
        }
    }
}
