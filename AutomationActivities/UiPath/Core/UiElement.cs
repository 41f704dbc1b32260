using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.UIAutomationCore.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Core
{
    /// <summary>
    /// A UI element as the activities hand it to the workflow and take it back: the automation
    /// driver's node, with its position, selector and attributes. An element made with the
    /// parameterless constructor has no node.
    /// </summary>
    public class UiElement : global::UiPath.Core.Activities.IUiElement, IRuntimeActivityScopeType, IDisposable
    {
        private const string TreeRole = "tree";
        private const string TreeItemRole = "treeitem";
        private static readonly string[] s_browserApps = { "chrome.exe", "msedge.exe", "firefox.exe", "iexplore.exe" };

        private UiNode _node;

        public UiElement()
        {
        }

        internal UiElement(UiNode node)
        {
            _node = node;
        }

        /// <summary>
        /// The driver's desktop node, from which elements are found by screen region and read back
        /// from their serialized form. The automation core's start (its service registry) sets it to
        /// the driver it loads; before that, those lookups throw NotSupportedException.
        /// </summary>
        internal static Func<UiNode> DesktopNode { get; set; }

        /// <summary>
        /// The scale of the display the element is on: 1 at 96 dots per inch.
        /// </summary>
        public double ScaleFactor { get; set; } = 1;

        /// <summary>
        /// The zoom of the application the element is in, 1 when it is not zoomed.
        /// </summary>
        public double AppZoomFactor { get; set; } = 1;

        /// <summary>
        /// The part of the element the activity acts on, relative to the element; null for the whole
        /// element.
        /// </summary>
        public Region ClippingRegion { get; set; }

        /// <summary>
        /// The clipping region at display scale 1, as the workflow stores it.
        /// </summary>
        public Region ClippingRegion_Normalized => ClippingRegion?.PhysicalToNormalized(ScaleFactor);

        /// <summary>
        /// The target that the element was found from, kept so that an element whose node is gone
        /// can be found again.
        /// </summary>
        internal UiPath.UIAutomationNext.API.Models.TargetAnchorableDto BackingTargetAnchorableDto { get; set; }

        /// <summary>
        /// What kind of scope handed the element to its children; null when none did.
        /// </summary>
        public ActivityScopeType? ScopeType { get; set; }

        public UiNode uiNode => _node;

        public IUiNodeX NodeX => _node == null ? null : new UiNodeX(_node);

        /// <summary>
        /// The selector of the element from the top-level window.
        /// </summary>
        public Selector Selector => new Selector(Node.GetSelector(false));

        /// <summary>
        /// How long the driver waits for the element in each operation, in milliseconds.
        /// </summary>
        public int Timeout
        {
            get => Node.timeout;
            set => Node.timeout = value;
        }

        private UiNode Node => _node ?? throw new InvalidOperationException("The element has no driver node.");

        public static UiElement From(IUiNodeX nodeX) => From((nodeX as IDriverUiNode)?.UiNode);

        public static UiElement From(UiNode node) => node == null ? null : new UiElement(node);

        /// <summary>
        /// The element of the node when there is one, else the element read back from its
        /// serialized form; null when there is neither.
        /// </summary>
        public static UiElement FromStringOrNode(string nodeData, UiNode node) =>
            node != null ? From(node) : Deserialize(nodeData);

        public static UiElement FromStringOrNode(string nodeData, IUiNodeX nodeX) =>
            FromStringOrNode(nodeData, (nodeX as IDriverUiNode)?.UiNode);

        /// <summary>
        /// The element that the driver serialized; null for no data.
        /// </summary>
        public static UiElement Deserialize(string nodeData)
        {
            if (string.IsNullOrEmpty(nodeData))
            {
                return null;
            }

            return From(GetDesktop().DeserializeNode(nodeData));
        }

        /// <summary>
        /// The element that covers the screen area, leaving out the windows whose handles are given.
        /// </summary>
        public static UiElement FromScreenRegion(Rectangle area, int[] skipWindows)
        {
            throw new NotSupportedException("Finding an element by screen area needs the automation driver's region objects.");
        }

        /// <summary>
        /// Lets the user select an element on the screen, and gives the screenshot taken while
        /// selecting.
        /// </summary>
        public static UiElement SelectNodeWithSnapshot(ref Image image, bool topLevelOnly, int delay)
        {
            throw new NotSupportedException("Selecting an element on the screen needs the automation driver's selection window.");
        }

        public IUiNodeX GetNodeX() => NodeX;

        /// <summary>
        /// An attribute of the element, such as "app" or "subsystem". When
        /// <paramref name="throwIfFails"/> is false, an attribute the driver cannot read gives null.
        /// </summary>
        public object Get(string attribute, bool throwIfFails = true)
        {
            try
            {
                return Node.Get(attribute);
            }
            catch (Exception) when (!throwIfFails)
            {
                return null;
            }
        }

        /// <summary>
        /// The top-level window of the element. <paramref name="insertNode"/> is kept for the
        /// classic callers: the window is the same either way.
        /// </summary>
        public UiElement TopParent(bool insertNode = true) => CopyTo(Node.TopParent());

        public UiElement Parent() => CopyTo(Node.Parent());

        /// <summary>
        /// Where the element lies on the screen, in pixels.
        /// </summary>
        public Region GetPosition() =>
            new Region(ToInt(Get("x", false)), ToInt(Get("y", false)), ToInt(Get("width", false)), ToInt(Get("height", false)));

        /// <summary>
        /// Where the element lies on the whole screen, in physical pixels or, when normalized, in
        /// pixels of the element's scale factor.
        /// </summary>
        public Rectangle GetAbsolutePosition(bool normalized)
        {
            var position = GetPosition();
            return (normalized ? position.PhysicalToNormalized(ScaleFactor) : position).Rectangle;
        }

        /// <summary>
        /// The element is the window of a remote desktop session.
        /// </summary>
        public bool IsRemoteDesktopTopLevel() => Selector.IsRemoteDesktopTopLevel();

        /// <summary>
        /// Whether an action on the element first brings its window to the front.
        /// </summary>
        public bool Activate { get; set; } = true;

        /// <summary>
        /// The point at which the element is acted on, its centre, relative to its top-left corner.
        /// </summary>
        public Region GetSelectionPoint()
        {
            var position = GetPosition();
            return new Region(position.Width / 2, position.Height / 2, 0, 0);
        }

        /// <summary>
        /// The part of this element that lies within the other one, relative to the other one's
        /// top-left corner: where the element shows in a screenshot of the other.
        /// </summary>
        public Region IntersectNode(UiElement other)
        {
            var area = GetPosition().Rectangle;
            var otherArea = other.GetPosition().Rectangle;
            area.Intersect(otherArea);
            area.Offset(-otherArea.X, -otherArea.Y);
            return new Region(area);
        }

        /// <summary>
        /// A capture of the screen where the element lies; null when it has no size.
        /// </summary>
        public Image Screenshot() => Image.FromScreen(GetPosition().Rectangle);

        /// <summary>
        /// The selector of the element below the parent's selector; null when the element's
        /// selector does not begin with the parent's.
        /// </summary>
        public Selector ComputePartialSelector(Selector parentSelector)
        {
            var full = Selector.ToString();
            var parent = parentSelector?.ToString() ?? string.Empty;
            return full.StartsWith(parent, StringComparison.Ordinal) ? new Selector(full.Substring(parent.Length)) : null;
        }

        public string GetFriendlyName(bool withQuotes)
        {
            var name = Node.GetFriendlyName();
            return withQuotes && !string.IsNullOrEmpty(name) ? $"'{name}'" : name;
        }

        public bool IsWebCtrlSubsystem() => IsSubsystem("webctrl") || IsSubsystem("html");

        public bool IsSapSubsystem() => IsSubsystem("sap");

        /// <summary>
        /// Whether the element is in a web browser.
        /// </summary>
        public bool IsBrowser()
        {
            var app = TopParent(false).Get(UiNodeAttribute.Application, false) as string;
            return IsWebCtrlSubsystem() || s_browserApps.Contains(app, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The browser the element is in; null when it is in none.
        /// </summary>
        public Browser GetBrowser()
        {
            if (Node.GetBrowser() == null)
            {
                return null;
            }

            var app = (TopParent(false).Get(UiNodeAttribute.Application, false) as string ?? string.Empty).ToLowerInvariant();
            var browserName = app == "chrome.exe" ? BrowserType.Chrome
                : app == "msedge.exe" ? BrowserType.Edge
                : app == "firefox.exe" ? BrowserType.Firefox
                : BrowserType.IE;
            return new Browser(Node.TopParent(), browserName) { ScaleFactor = ScaleFactor, AppZoomFactor = AppZoomFactor };
        }

        /// <summary>
        /// The tree item the element is in, itself included; null when it is in none.
        /// </summary>
        public UiElement FindTreeNodeContainer() => FindAncestorOrSelf(TreeItemRole);

        /// <summary>
        /// The tree the element is in, itself included; null when it is in none.
        /// </summary>
        public UiElement FindTreeContainer() => FindAncestorOrSelf(TreeRole);

        public void BringToForeground() => Node.TopParent()?.SetFocus();

        public bool IsHighlightable() => _node != null && _node.IsValid();

        public void StartHighlight(Color color) => Node.StartHighlight((uint)ColorTranslator.ToWin32(color));

        public void StopHighlight() => _node?.StopHighlight();

        /// <summary>
        /// The path of the node from this element, as the driver writes it.
        /// </summary>
        public string GetNodePath(UiElement node) => Node.GetNodePath(node.Node);

        /// <summary>
        /// The path of the tree node from the root of the tree that holds it; null when the node
        /// is in no tree.
        /// </summary>
        public string Tree_GetNodePath(UiElement treeNode) => treeNode.FindTreeContainer()?.GetNodePath(treeNode);

        /// <summary>
        /// The paths of all the items of this tree from its root, in the order the driver finds
        /// them.
        /// </summary>
        public IEnumerable<string> Tree_GetAllPaths() =>
            Node.FindAll(UiFindScope.Descendants, $"<webctrl aria-role='{TreeItemRole}' />").Nodes.Select(item => Node.GetNodePath(item));

        /// <summary>
        /// What picks the row of the node in this SAP hierarchical table: the focused column, the
        /// columns of levels 0 and 1 with their level prefix ("0/", "1/"), and the names and values
        /// of the columns that identify the row. The SAP GUI's table is read through its scripting,
        /// which the driver here does not reach.
        /// </summary>
        public void GetWhereClause(UiElement node, out string focused, out string[] level0Columns, out string[] level1Columns,
            out string[] columnNames, out string[] columnValues)
        {
            throw new NotSupportedException("Reading an SAP table needs the SAP GUI scripting of the automation driver.");
        }

        /// <summary>
        /// Releases the node that the element held, and holds this one instead.
        /// </summary>
        internal void Attach(UiNode node)
        {
            if (!ReferenceEquals(_node, node))
            {
                Dispose();
                _node = node;
            }
        }

        public void Dispose()
        {
            if (_node != null)
            {
                UiFactory.Instance.Release(_node);
                _node = null;
            }
        }

        private static UiNode GetDesktop() =>
            DesktopNode?.Invoke() ?? throw new NotSupportedException("The automation driver is not loaded.");

        protected UiNode DriverNode => _node;

        private UiElement CopyTo(UiNode node) =>
            node == null ? null : new UiElement(node) { ScaleFactor = ScaleFactor, AppZoomFactor = AppZoomFactor };

        private bool IsSubsystem(string subsystem) =>
            string.Equals(Get(UiNodeAttribute.UiSystemName, false) as string, subsystem, StringComparison.OrdinalIgnoreCase);

        private UiElement FindAncestorOrSelf(string role)
        {
            for (var node = Node; node != null; node = node.Parent())
            {
                if (string.Equals(node.Get(UiNodeAttribute.AriaRole) as string, role, StringComparison.OrdinalIgnoreCase))
                {
                    return CopyTo(node);
                }
            }

            return null;
        }

        private static int ToInt(object value) => value == null ? 0 : Convert.ToInt32(value);
    }
}
