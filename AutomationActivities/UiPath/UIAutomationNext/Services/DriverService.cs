using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;
using UiPath.UIAutomationNext.Win32;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The driver's operations on found nodes, each one a call on the driver node that the found
    /// element wraps. Searches that start from no node start from the driver's desktop node.
    /// </summary>
    internal class DriverService : IDriverService
    {
        /// <summary>How long a node's position is watched for it to stop moving, in milliseconds.</summary>
        private const int StablePositionTimeout = 3000;

        private const int PositionRetryTimeout = 1000;

        private readonly ISelectorService _selectorService;
        private readonly Lazy<IDriverAsyncService> _driverAsyncService;

        public DriverService(ISelectorService selectorService, Lazy<IDriverAsyncService> driverAsyncService)
        {
            _selectorService = selectorService;
            _driverAsyncService = driverAsyncService;
        }

        public T GetAttribute<T>(IUiNodeX node, UiNodeAttribute attribute) => ConvertValue<T>(Driver(node).Get(attribute));

        /// <summary>
        /// The attribute's value, or the type's default when the driver can't read it or the value
        /// doesn't convert.
        /// </summary>
        public T GetValue<T>(IUiNodeX node, UiNodeAttribute attribute)
        {
            try
            {
                return GetAttribute<T>(node, attribute);
            }
            catch (Exception e) when (e is COMException || e is FormatException || e is InvalidCastException)
            {
                return default;
            }
        }

        public Task<IReadOnlyDictionary<IUiNodeX, T>> GetAttributeAsync<T>(IEnumerable<IUiNodeX> nodes, UiNodeAttribute attribute) =>
            Task.Run(() => (IReadOnlyDictionary<IUiNodeX, T>)nodes.Distinct().ToDictionary(node => node, node => GetAttribute<T>(node, attribute)));

        public Task<object> GetAttributeAsync(IUiNodeX node, UiNodeAttribute attribute, bool throwOnError, TimeoutToken token) =>
            Task.Run(() =>
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    return Driver(node).Get(attribute);
                }
                catch (COMException e) when (!throwOnError)
                {
                    e.Trace();
                    return null;
                }
            });

        public Task<T> GetAttributeIfExistsAsync<T>(IUiNodeX node, UiNodeAttribute attribute) =>
            Task.Run(() => Driver(node).HasAttribute(attribute) ? GetAttribute<T>(node, attribute) : default);

        public bool IsValid(IUiNodeX node) => node?.AsDriver()?.IsValid() == true;

        public bool IsVisible(IUiNodeX node) => GetVisibility(node) is NodeVisibility.Visible or NodeVisibility.Partial;

        public NodeVisibility GetVisibility(IUiNodeX node) => (NodeVisibility)(int)Driver(node).visibility;

        public bool IsMinimized(IUiNodeX node) => GetAttribute<bool>(node, UiNodeAttribute.IsMinimized);

        public bool IsBrowser(IUiNodeX node) => GetAttribute<bool>(node, UiNodeAttribute.IsBrowser);

        public bool IsWeb(IUiNodeX node) => UiSubsystem.IsWeb(GetSubsystem(node));

        /// <summary>An element of a desktop application, not of a web page.</summary>
        public bool IsDesktop(IUiNodeX node) => !IsWeb(node);

        /// <summary>The window that shows this machine's desktop icons.</summary>
        public bool IsLocalDesktop(IUiNodeX node) => GetAttribute<string>(node, UiNodeAttribute.ClassName) is "Progman" or "WorkerW";

        public bool IsWindowsTaskbar(IUiNodeX node) => GetAttribute<string>(node, UiNodeAttribute.ClassName) == "Shell_TrayWnd";

        public string GetSubsystem(IUiNodeX node) => GetAttribute<string>(node, UiNodeAttribute.UiSystemName);

        public NBrowserType GetBrowserType(IUiNodeX node) =>
            GetSelectorSafe(node) is { } selector ? _selectorService.GetBrowserType(selector, true) : NBrowserType.None;

        public int? GetProcessId(IUiNodeX node) => GetAttribute<int?>(node, UiNodeAttribute.ProcessId);

        /// <summary>The node's selector from its top-level window; null when the driver can't give it.</summary>
        public string GetSelectorSafe(IUiNodeX node)
        {
            try
            {
                return node?.AsDriver()?.GetSelector(false);
            }
            catch (COMException e)
            {
                e.Trace();
                return null;
            }
        }

        public bool MatchesSelector(IUiNodeX node, string selector) => Driver(node).MatchSelector(selector, false);

        public bool AreEqual(IUiNodeX first, IUiNodeX second) =>
            ReferenceEquals(first, second) || (first?.AsDriver() is { } node && second?.AsDriver() is { } other && node.IsEqual(other));

        public bool TopParentEquals(IUiNodeX first, IUiNodeX second) => AreEqual(GetTopParent(first), GetTopParent(second));

        /// <summary>
        /// The node's screen rectangle, always read anew from the driver; null when it gives none.
        /// includeImageRect narrows it to the node's clipping region (the image found in it), and
        /// normalized turns a rectangle of negative width or height into the same area with a
        /// positive one.
        /// </summary>
        public Rectangle? GetPosition(IUiNodeX node, bool includeImageRect = false, bool normalized = false, bool updateFromDriver = false)
        {
            Rectangle? position = Driver(node).Get(UiNodeAttribute.Position) switch
            {
                Rectangle rectangle => rectangle,
                UiRegion region => ToRectangle(region),
                _ => null,
            };
            if (position is not { } r)
            {
                return null;
            }

            if (includeImageRect)
            {
                r = ClipToRegion(r, Driver(node));
            }

            return normalized
                ? Rectangle.FromLTRB(Math.Min(r.Left, r.Right), Math.Min(r.Top, r.Bottom), Math.Max(r.Left, r.Right), Math.Max(r.Top, r.Bottom))
                : r;
        }

        public Rectangle? GetPositionWithRetry(IUiNodeX node) => Retry<Rectangle?>.Do(() => GetPosition(node), PositionRetryTimeout);

        /// <summary>
        /// The positions of the nodes that have one; not absolute gives them relative to their
        /// top-level window.
        /// </summary>
        public Task<IReadOnlyDictionary<IUiNodeX, Rectangle>> GetBulkPositionAsync(IEnumerable<IUiNodeX> nodes, bool absolute = true) =>
            Task.Run(() =>
            {
                var positions = new Dictionary<IUiNodeX, Rectangle>();
                foreach (var node in nodes.Distinct())
                {
                    if (GetPosition(node) is { } position)
                    {
                        var origin = absolute ? Point.Empty : GetPosition(GetTopParent(node))?.Location ?? Point.Empty;
                        position.Offset(-origin.X, -origin.Y);
                        positions[node] = position;
                    }
                }

                return (IReadOnlyDictionary<IUiNodeX, Rectangle>)positions;
            });

        public Size? GetSize(IUiNodeX node) => GetPosition(node)?.Size;

        /// <summary>The offset scaled by the display scale of the node.</summary>
        public Point ScaleByDPI(IUiNodeX node, float offsetX, float offsetY)
        {
            var scale = GetAttribute<float>(node, UiNodeAttribute.ScaleFactor);
            scale = scale > 0 ? scale : 1;
            return new Point((int)(offsetX * scale), (int)(offsetY * scale));
        }

        public Rectangle GetClippingRegion(IUiNodeX node) =>
            Driver(node).clippingRegion is { } region ? ToRectangle(region) : Rectangle.Empty;

        public void SetClippingRegion(IUiNodeX node, Rectangle clippingRegion) => SetClippingRegion(Driver(node), clippingRegion);

        /// <summary>Gives the driver node the clipping region, which is relative to the node.</summary>
        internal static void SetClippingRegion(UiNode driverNode, Rectangle clippingRegion)
        {
            var region = driverNode.clippingRegion;
            region.x = clippingRegion.X;
            region.y = clippingRegion.Y;
            region.width = clippingRegion.Width;
            region.height = clippingRegion.Height;
            driverNode.clippingRegion = region;
        }

        public void SetTimeout(IUiNodeX node, int timeout) => Driver(node).timeout = timeout;

        /// <summary>None, then Interactive, then Complete, as the driver counts its levels.</summary>
        public void SetWaitForReady(IUiNodeX node, NWaitForReady waitForReady) => Driver(node).waitForReadyLevel = ToDriver(waitForReady);

        /// <summary>A node of its own, not yet pointing at any element: a copy of the desktop node.</summary>
        public IUiNodeX GetNewNode() => Wrap(Desktop());

        public IUiNodeX Clone(IUiNodeX node) => Wrap(Driver(node).Clone());

        public IUiNodeX GetTopParent(IUiNodeX node) => Wrap(node?.AsDriver()?.TopParent());

        public IUiNodeX TryGetTopLevelWindow(IUiNodeX node, bool throwOnError)
        {
            try
            {
                return Wrap(Driver(node).TopParent());
            }
            catch (COMException e) when (!throwOnError)
            {
                e.Trace();
                return null;
            }
        }

        public IUiNodeX GetParent(IUiNodeX node) => Wrap(Driver(node).Parent());

        public IUiNodeX GetFrameParent(IUiNodeX node) => Wrap(Driver(node).FrameParent());

        /// <summary>The browser window that holds a web element; null for other elements.</summary>
        public IUiNodeX GetBrowserNode(IUiNodeX node) => IsWeb(node) || IsBrowser(node) ? GetTopParent(node) : null;

        /// <summary>The window that owns the node's top-level window; null when it has no owner.</summary>
        public IUiNodeX GetOwnerWindow(IUiNodeX node)
        {
            var owner = NativeMethods.GetWindow(new IntPtr(GetAttribute<int>(node, UiNodeAttribute.WindowHandle)), NativeConstants.GW_OWNER);
            return owner == IntPtr.Zero ? null : GetFromWindowHandle(owner.ToInt32());
        }

        public IUiNodeX GetParentTable(IUiNodeX node) => Wrap(Driver(node).FindParentTable());

        public IUiNodeX GetFromWindowHandle(int windowHandle) => Wrap(Desktop().FromSelector($"<wnd hwnd='{windowHandle}' />"));

        public IUiNodeX GetFocusedNode() => Wrap(((IUiElement)Desktop()).GetFocus());

        public IUiNodeX GetFocusedWindow() => GetTopParent(GetFocusedNode());

        /// <summary>The focused element when it is in the target's window; else null.</summary>
        public IUiNodeX GetFocusedNodeInTarget(IUiNodeX target) =>
            GetFocusedNode() is { } focused && TopParentEquals(focused, target) ? focused : null;

        /// <summary>
        /// The element that holds the keyboard focus; with a filter, only one in the filter's window.
        /// </summary>
        public IFromFocusResult FromFocus(IUiNodeX parentWindowFilter = null)
        {
            var node = Wrap(((IUiElement)Desktop()).FromFocus());
            if (node == null || (parentWindowFilter != null && !TopParentEquals(node, parentWindowFilter)))
            {
                return new FromFocusResult(null, SelectionResultCode.ElementNotPicked);
            }

            return new FromFocusResult(node, SelectionResultCode.Success);
        }

        public IUiNodeX FindFirstDescendant(IUiNodeX parent, string selector, int timeout = 0)
        {
            var driverNode = Driver(parent);
            if (timeout > 0)
            {
                driverNode.timeout = timeout;
            }

            return Wrap(driverNode.FindFirst(UiFindScope.Descendants, selector)?.Nodes?.FirstOrDefault());
        }

        public Task<IEnumerable<IUiNodeX>> GetChildrenAsync(IUiNodeX parent, string selector, int timeout, CancellationToken token) =>
            Task.Run(() =>
            {
                var driverNode = Driver(parent);
                if (timeout > 0)
                {
                    driverNode.timeout = timeout;
                }

                return driverNode.FindAll(UiFindScope.Descendants, selector).Nodes.Select(Wrap).ToArray().AsEnumerable();
            }, token);

        /// <summary>
        /// The node itself while it is valid; else the element that its selector finds again.
        /// </summary>
        public Task<IUiNodeX> GetReliableNodeAsync(IUiNodeX node) =>
            Task.Run(() => node == null || IsValid(node) ? node
                : GetSelectorSafe(node) is { } selector ? FindFirstDescendant(Wrap(Desktop()), selector) : null);

        public async Task<IUiNodeX> FindNodeAsync(FindBySelectorRequest request, CancellationToken token)
        {
            IUiNodeX found = null;
            await Wait.For(() => (found = FindFirstDescendant(Wrap(Desktop()), request.Selector)) != null, request.Timeout, token);
            if (found != null && ToDriver(request.WaitForReady) != ToDriver(NWaitForReady.None))
            {
                found.AsDriver().WaitForReady(ToDriver(request.WaitForReady));
            }

            return found;
        }

        /// <summary>The element at each point; for the purpose WindowOnly, its top-level window.</summary>
        public Task<IEnumerable<IUiNodeX>> FromScreenPointsAsync(IEnumerable<FromScreenPointData> points, CancellationToken token) =>
            Task.Run(() => points.Select(p =>
            {
                var node = Wrap(Desktop().FromScreenPoint(p.Point.X, p.Point.Y));
                return p.Purpose == SelectionElementPurpose.WindowOnly ? GetTopParent(node) : node;
            }).ToArray().AsEnumerable(), token);

        /// <summary>
        /// Which tag of the selector no element matches, after the closest element that its tags
        /// before it find; null when the whole selector finds an element.
        /// </summary>
        public Task<string> GetSearchErrorMessageAsync(string selector) =>
            Task.Run(() =>
            {
                var tags = _selectorService.Create(selector).Tags;
                string closest = null;
                for (var count = 1; count <= tags.Count; count++)
                {
                    var partial = new SelectorModel(tags.Take(count)).AsText;
                    if (Desktop().FindFirst(UiFindScope.Descendants, partial)?.Nodes?.FirstOrDefault() == null)
                    {
                        var missing = new SelectorModel(tags.Skip(count - 1).Take(1)).AsText;
                        return closest == null
                            ? $"No element matches {missing}."
                            : $"No element matches {missing} within the closest match {closest}.";
                    }

                    closest = partial;
                }

                return null;
            });

        public Task<ISelectItemInfo> GetNativeSelectItemInfoAsync(IUiNodeX node) => _driverAsyncService.Value.GetSelectItemInfoAsync(node, true);

        /// <summary>Whether the element at the node's center belongs to another window.</summary>
        public Task<bool> IsCoveredByPopupAsync(IUiNodeX node) =>
            Task.Run(() =>
            {
                if (GetPosition(node) is not { } position)
                {
                    return false;
                }

                var atCenter = Wrap(Desktop().FromScreenPoint(position.X + position.Width / 2, position.Y + position.Height / 2));
                return atCenter != null && !TopParentEquals(atCenter, node);
            });

        public bool TryScrollIntoView(IUiNodeX node)
        {
            try
            {
                Driver(node).BringIntoView();
                return true;
            }
            catch (COMException e)
            {
                e.Trace();
                return false;
            }
        }

        public Task BringIntoViewAsync(IUiNodeX node, int timeout = 0, CancellationToken token = default) =>
            Task.Run(() =>
            {
                if (timeout > 0)
                {
                    SetTimeout(node, timeout);
                }

                Driver(node).BringIntoView();
            }, token);

        /// <summary>Waits until two readings of the node's position in a row are the same.</summary>
        public Task WaitForStablePositionAsync(IUiNodeX node, CancellationToken token = default)
        {
            Rectangle? last = null;
            return Wait.For(() =>
            {
                var position = GetPosition(node);
                var stable = position != null && position == last;
                last = position;
                return stable;
            }, StablePositionTimeout, token);
        }

        /// <summary>Brings the node's top-level window to the front by focusing it.</summary>
        public Task ToForeground(IUiNodeX node, int timeout, CancellationToken token) =>
            Task.Run(() =>
            {
                var window = Driver(GetTopParent(node));
                if (timeout > 0)
                {
                    window.timeout = timeout;
                }

                window.SetFocus();
            }, token);

        public async Task ToForegroundSafe(IUiNodeX node, int timeout = 0, CancellationToken token = default)
        {
            try
            {
                await ToForeground(node, timeout, token);
            }
            catch (COMException e)
            {
                e.Trace();
            }
        }

        /// <summary>The files that the node's application holds open, as the driver lists them.</summary>
        public string[] GetOpenFiles(IUiNodeX node) => Driver(node).Get(UiNodeAttribute.From("openfiles")) switch
        {
            string[] files => files,
            string files => files.Split(new[] { '\n', '|' }, StringSplitOptions.RemoveEmptyEntries),
            _ => null,
        };

        /// <summary>
        /// The document that an Acrobat window shows, from the driver's attributes of the window;
        /// null when the driver can't read them and throwOnError is not set.
        /// </summary>
        public AcrobatDocumentFileInfo GetAcrobatDocumentFileInfo(IUiNodeX node, bool throwOnError)
        {
            try
            {
                return new AcrobatDocumentFileInfo
                {
                    FilePath = GetAttribute<string>(node, UiNodeAttribute.From("acrobatfilepath")),
                    PageStartIndex = GetAttribute<int?>(node, UiNodeAttribute.From("acrobatpagestartindex")),
                };
            }
            catch (COMException e) when (!throwOnError)
            {
                e.Trace();
                return null;
            }
        }

        public string ExtractData(IUiNodeX node, string xmlMetadata) => Driver(node).ExtractData(xmlMetadata)?.xmlData;

        public string SerializeNode(IUiNodeX node) => node?.AsDriver()?.SerializeNode();

        private static UiNode Driver(IUiNodeX node) =>
            node?.AsDriver() ?? throw new InvalidOperationException("The element has no driver node.");

        /// <summary>
        /// A copy of the driver's desktop node, from which searches without a node start: the
        /// timeout or strategy that a search sets stays on the copy.
        /// </summary>
        internal static UiNode Desktop() => (UiPath.Core.UiElement.DesktopNode?.Invoke() ?? throw new NotSupportedException("The automation driver is not loaded.")).Clone();

        internal static IUiNodeX Wrap(UiNode node) => node == null ? null : new UiNodeX(node);

        internal static Rectangle ToRectangle(UiRegion region) => new Rectangle(region.x, region.y, region.width, region.height);

        /// <summary>
        /// The node's position narrowed to its clipping region, which is relative to the node; the
        /// position as it is when the node has no clipping region or an empty one.
        /// </summary>
        internal static Rectangle ClipToRegion(Rectangle position, UiNode node) =>
            node.clippingRegion is { } region && ToRectangle(region) is { IsEmpty: false } clipping
                ? new Rectangle(position.X + clipping.X, position.Y + clipping.Y, clipping.Width, clipping.Height)
                : position;

        internal static UiWaitForReadyLevels ToDriver(NWaitForReady waitForReady) => waitForReady switch
        {
            NWaitForReady.Interactive => (UiWaitForReadyLevels)1,
            NWaitForReady.Complete or NWaitForReady.COMPLETE => (UiWaitForReadyLevels)2,
            _ => (UiWaitForReadyLevels)0,
        };

        /// <summary>
        /// The driver's value as the asked type: numbers and text convert, "0" and "1" read as false
        /// and true; no value, or an empty one for a type other than text, gives the type's default.
        /// </summary>
        internal static T ConvertValue<T>(object value)
        {
            if (value == null || value is DBNull)
            {
                return default;
            }

            if (value is T typed)
            {
                return typed;
            }

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (value is string { Length: 0 })
            {
                return default;
            }

            if (type == typeof(bool) && value is string text && int.TryParse(text, out var number))
            {
                return (T)(object)(number != 0);
            }

            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
