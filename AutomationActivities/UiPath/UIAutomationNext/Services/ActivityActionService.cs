using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Preview.Interfaces;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Carries out the activities' actions on the driver node of each element: the driver moves the
    /// mouse, types, reads and writes attributes, drives the browser and, through the element's
    /// ActiveX object, the SAP GUI controls. The project's enumerations go to the driver's by value.
    /// </summary>
    internal class ActivityActionService : IActivityActionService
    {
        /// <summary>The SAP GUI virtual key of Enter.</summary>
        private const int SapEnterKey = 0;

        private readonly IDriverService _driverService;

        public ActivityActionService(IDriverService driverService)
        {
            _driverService = driverService;
        }

        public Task ClickAsync(IClickData data, CancellationToken token = default)
        {
            var node = Node(data);
            AlterIfDisabled(node, data.AlterIfDisabled);
            var point = Offset(data, data.OffsetPosition, data.OffsetX, data.OffsetY, data.IsDPIScalingEnabled);
            Click(node, point, data.ClickType, data.MouseButton, data.InputMethod, data.CursorMotionType, data.KeyModifiers);
            return Task.CompletedTask;
        }

        public async Task TypeIntoAsync(ITypeIntoData data, CancellationToken token = default)
        {
            var node = Node(data);
            AlterIfDisabled(node, data.AlterIfDisabled);
            node.delayBetweenKeys = data.DelayBetweenKeys;
            if (data.ActivateBefore)
            {
                node.SetFocus();
            }

            if (data.ClickBeforeMode is NClickMode.Click or NClickMode.DoubleClick)
            {
                var point = Offset(data, data.OffsetPosition, data.OffsetX, data.OffsetY, data.IsDPIScalingEnabled);
                var clickType = data.ClickBeforeMode == NClickMode.DoubleClick ? NClickType.Double : NClickType.Single;
                Click(node, point, clickType, NMouseButton.Left, data.InputMethod, data.CursorMotionType, NKeyModifiers.None);
            }

            var empty = data.EmptyFieldMode is not (NEmptyFieldMode.None or NEmptyFieldMode.NoAction or NEmptyFieldMode.NoEmpty);
            node.WriteText((empty ? "[d(ctrl)]a[u(ctrl)][k(del)]" : string.Empty) + data.Text, (UiInputMethod)data.InputMethod, true);
            await Delay(data.DelayAfter, token);
        }

        public async Task HoverAsync(IHoverData data, CancellationToken token = default)
        {
            var point = Offset(data, data.OffsetPosition, data.OffsetX, data.OffsetY, data.IsDPIScalingEnabled);
            await Node(data).HoverAsync(point.X, point.Y, (UiInputMethod)data.InputMethod, data.Duration, (UiCursorMotionType)data.CursorMotionType, 0);
        }

        /// <summary>
        /// Outlines the element in the colour for the duration, then takes the outline off.
        /// </summary>
        public async Task HighlightAsync(IHighlightData data, CancellationToken token = default)
        {
            var node = Node(data);
            node.StartHighlight((uint)(data.Color.B << 16 | data.Color.G << 8 | data.Color.R), UiHighlightMode.UI_HIGHLIGHT_NODE_AND_CLIPPING);
            try
            {
                await Delay(data.Duration, token);
            }
            finally
            {
                node.StopHighlight();
            }
        }

        public Task ExecuteAsync(IHighlightData data, CancellationToken token = default) => HighlightAsync(data, token);

        public Task SelectItemAsync(ISelectItemData data, CancellationToken token = default)
        {
            var node = Node(data);
            AlterIfDisabled(node, data.AlterIfDisabled);
            return node.SelectItemAsync(data.Item);
        }

        /// <summary>
        /// The element's area from the screen (the whole screen without an element), or the page
        /// through the browser; saved to the file of the data unless it asks for no file.
        /// </summary>
        public async Task<ITakeScreenshotResult> TakeScreenshotAsync(ITakeScreenshotData data, CancellationToken token = default)
        {
            await Delay(data.DelayBefore, token);
            var node = data.NodeX?.AsDriver();
            if (node != null && data.ScrollElementInView)
            {
                await _driverService.BringIntoViewAsync(data.NodeX, data.Timeout, token);
            }

            if (node != null && data.BringAppIntoView)
            {
                await _driverService.ToForegroundSafe(data.NodeX, data.Timeout, token);
            }

            var area = node == null ? SystemInformation.VirtualScreen : _driverService.GetPosition(data.NodeX) ?? throw new NodeNotFoundException();
            var image = data.ScreenshotMode switch
            {
                TakeScreenshotMode.Browser or TakeScreenshotMode.BrowserPrintWindow or TakeScreenshotMode.Debugger => Node(data).TakeWebScreenShot(default).Base64ToImage(),
                TakeScreenshotMode.DebuggerFullPage => Node(data).GetBrowser().TakeScreenShotFullPage(default, data.Timeout).Base64ToImage(),
                _ => CaptureScreen(area),
            };

            var result = new TakeScreenshotResult { Image = image, ScreenshotArea = area, ScreenshotMode = data.ScreenshotMode };
            if (data.Mode is NFileNameMode.File or NFileNameMode.AddNewFileNameIfFileExists && !string.IsNullOrWhiteSpace(data.FileName))
            {
                var path = Path.GetFullPath(data.FileName);
                if (data.Mode == NFileNameMode.AddNewFileNameIfFileExists)
                {
                    path = NewFileName(path);
                }

                image.Save(path);
                result.FilePath = path;
                result.FileName = Path.GetFileName(path);
            }

            return result;
        }

        public Task MouseScrollAsync(IMouseScrollData data, CancellationToken token = default)
        {
            var node = Node(data);
            var point = Offset(data, data.OffsetPosition, data.OffsetX, data.OffsetY, data.IsDPIScalingEnabled);
            // The modifiers are held down while the wheel turns: their key-down tokens, e.g. "[d(ctrl)]".
            var modifiers = data.KeyModifiers.GetReleaseModifiersText().Replace("[u(", "[d(");
            if (modifiers.Length > 0)
            {
                node.WriteText(modifiers, (UiInputMethod)data.InputMethod, true);
            }

            try
            {
                node.MouseWheel(point.X, point.Y, (UiInputMethod)data.InputMethod, (UiDirection)data.Direction, data.MovementUnits,
                    (UiCursorMotionType)data.CursorMotionType, 0);
            }
            finally
            {
                if (modifiers.Length > 0)
                {
                    node.WriteText(data.KeyModifiers.GetReleaseModifiersText(), (UiInputMethod)data.InputMethod, true);
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Each shortcut (keys and special-key tokens such as "[d(ctrl)]c[u(ctrl)]") is typed in
        /// turn, after an optional activation and click.
        /// </summary>
        public async Task SendKeyboardShortcutsAsync(KeyboardShortcutData data, CancellationToken token = default)
        {
            var node = Node(data);
            node.delayBetweenKeys = data.DelayBetweenKeys;
            if (data.ActivateBefore)
            {
                node.SetFocus();
            }

            if (data.ClickBeforeMode is NClickMode.Click or NClickMode.DoubleClick)
            {
                var point = Offset(data, data.OffsetPosition, data.OffsetX, data.OffsetY, false);
                var clickType = data.ClickBeforeMode == NClickMode.DoubleClick ? NClickType.Double : NClickType.Single;
                Click(node, point, clickType, NMouseButton.Left, data.InputMethod, CursorMotionType.Instant, NKeyModifiers.None);
            }

            var first = true;
            foreach (var shortcut in data.Shortcuts ?? Enumerable.Empty<string>())
            {
                if (!first)
                {
                    await Delay(data.DelayBetweenShortcuts, token);
                }

                first = false;
                node.WriteText(shortcut, (UiInputMethod)data.InputMethod, true);
            }
        }

        /// <summary>
        /// The attribute that the method reads: the full text, the inner or the visible text of a
        /// web element, else the element's text.
        /// </summary>
        public async Task<GetTextResult> GetTextAsync(GetTextData data, CancellationToken token = default)
        {
            UiNodeAttribute attribute = data.Method switch
            {
                GetTextMethod.FullText or GetTextMethod.Full => UiNodeAttribute.FullText,
                GetTextMethod.InnerText or GetTextMethod.HtmlInnerText => UiNodeAttribute.InnerText,
                GetTextMethod.Visible => UiNodeAttribute.HtmlVisibleInnerText,
                _ => UiNodeAttribute.Text,
            };

            var text = await Node(data).GetAsync(attribute);
            return new GetTextResult(text?.ToString(), data.Method);
        }

        public Task SetTextAsync(SetTextData data, CancellationToken token = default)
        {
            var node = Node(data);
            AlterIfDisabled(node, data.AlterIfDisabled);
            return node.SetAsync(UiNodeAttribute.Text, data.Text);
        }

        public Task SetBrowserDataAsync(SetBrowserData data, CancellationToken token = default) =>
            Node(data).ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.SetBrowserData, data.SessionData, false);

        public Task<string> GetBrowserDataAsync(GetBrowserData data, CancellationToken token = default) =>
            Node(data).ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.GetBrowserData, "null", false);

        public Task NavigateBrowserAsync(NavigateBrowserData data, CancellationToken token = default)
        {
            var browser = Node(data).GetBrowser();
            return data.Action switch
            {
                NNavigateBrowserAction.Back => browser.GoBackAsync(),
                NNavigateBrowserAction.Forward => browser.GoForwardAsync(),
                NNavigateBrowserAction.Refresh => browser.RefreshAsync(),
                NNavigateBrowserAction.Home => browser.GoHomeAsync(),
                _ => browser.CloseAsync(),
            };
        }

        public Task GoToUrlAsync(GoToUrlData data, CancellationToken token = default) => Node(data).GetBrowser().NavigateAsync(data.Url);

        public Task<string> InjectJsScriptAsync(InjectJsScriptData data, CancellationToken token = default) =>
            Node(data).InjectAndRunJSAsync(data.Script, data.InputParameter,
                data.ExecutionWorld == NExecutionWorld.Page ? UiInjectJsExecutionWorld.MainWorld : UiInjectJsExecutionWorld.ExtensionWorld);

        public async Task DragAndDropAsync(DragAndDropData data, CancellationToken token = default)
        {
            var node = Node(data);
            var target = data.DestinationNode?.AsDriver() ?? throw new NodeNotFoundException();
            var source = Offset(data, data.SourceOffsetPosition, data.SourceOffsetX, data.SourceOffsetY, false);
            var destination = Offset(data.DestinationNode, data.DestinationOffsetPosition, data.DestinationOffsetX, data.DestinationOffsetY, false);
            if (data.IsSourceHoverEnabled)
            {
                node.Hover(source.X, source.Y, default, data.DelayBetweenActions, (UiCursorMotionType)data.CursorMotionType, 0);
            }

            node.DragAndDrop(source.X, source.Y, target, destination.X, destination.Y);
            await Delay(data.DelayAfter, token);
        }

        /// <summary>
        /// Clicks the element when its checked state differs from the one asked for; a toggle
        /// always clicks.
        /// </summary>
        public Task CheckAsync(CheckData data, CancellationToken token = default)
        {
            var node = Node(data);
            var isChecked = IsChecked(node.Get(UiNodeAttribute.Checked));
            if (data.CheckType == NCheckType.Toggle || isChecked == (data.CheckType == NCheckType.Uncheck))
            {
                AlterIfDisabled(node, data.AlterIfDisabled);
                var point = Offset(data, NPosition.Center, 0, 0, false);
                Click(node, point, NClickType.Single, NMouseButton.Left, InputMethod.Default, CursorMotionType.Instant, NKeyModifiers.None);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Whether the element is checked; a missing element is not.
        /// </summary>
        public Task<bool> CheckElementAsync(CheckElementActivityData data, CancellationToken token = default) =>
            Task.FromResult(data.NodeX?.AsDriver() is { } node && IsChecked(node.Get(UiNodeAttribute.Checked)));

        public Task WaitLoadCompletedAsync(WaitLoadCompletedData data, CancellationToken token = default) =>
            Node(data).GetBrowser().WaitPageAsync(data.MaxDuration);

        /// <summary>
        /// Types the prefixed code into the command field of the SAP window and presses Enter.
        /// </summary>
        public Task SAPCallTransactionAsync(SAPCallTransactionData data, CancellationToken token = default)
        {
            var window = Node(data);
            Field(window, "tbar[0]/okcd").Set(UiNodeAttribute.Text, data.Prefix + data.Transaction);
            window.SendSapVKey(SapEnterKey);
            return Task.CompletedTask;
        }

        public Task SAPClickPictureOnScreenAsync(SAPClickPictureOnScreenData data, CancellationToken token = default)
        {
            var node = Node(data);
            if (data.ActivateBefore)
            {
                node.SetFocus();
            }

            AlterIfDisabled(node, data.AlterIfDisabled);
            Click(node, new Point(data.PictureOffsetX, data.PictureOffsetY), data.ClickType, NMouseButton.Left, InputMethod.Default, CursorMotionType.Instant, data.KeyModifiers);
            return Task.CompletedTask;
        }

        public Task SAPExpandTreeAsync(SAPExpandTreeData data, CancellationToken token = default) =>
            Task.FromResult(Sap(Node(data), "ExpandNode", data.Path));

        public Task SAPExpandALVTreeAsync(SAPExpandTreeData data, CancellationToken token = default) =>
            Task.FromResult(Sap(Node(data), "ExpandNode", data.Path));

        public Task<IUiNodeX> SAPExpandALVHierarchicalTableAsync(SAPExpandALVHierarchicalTableData data, CancellationToken token = default)
        {
            Sap(Node(data), "ExpandHierarchicalTable", data.FocusedColumn, data.ConditionColumns, data.ConditionValues);
            return Task.FromResult(data.NodeX);
        }

        /// <summary>
        /// Fills the user, password, client and language of the SAP logon screen and presses Enter.
        /// </summary>
        public Task SAPLoginAsync(SAPLoginData data, CancellationToken token = default)
        {
            var window = Node(data);
            Field(window, "usr/txtRSYST-BNAME").Set(UiNodeAttribute.Text, data.Username);
            Field(window, "usr/pwdRSYST-BCODE").Set(UiNodeAttribute.Text, data.Password);
            Field(window, "usr/txtRSYST-MANDT").Set(UiNodeAttribute.Text, data.Client);
            Field(window, "usr/txtRSYST-LANGU").Set(UiNodeAttribute.Text, data.Language);
            window.SendSapVKey(SapEnterKey);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts SAP Logon and opens the connection from its window, trying again after the delay
        /// as many times as the data allows.
        /// </summary>
        public async Task<ISAPLogonResult> SAPLogonAsync(SAPLogonData data, CancellationToken token = default)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    Process.Start(data.SAPLogonPath)?.Dispose();
                    var logon = _driverService.FindFirstDescendant(_driverService.GetNewNode(), "<wnd app='saplogon.exe' />", data.Timeout)?.AsDriver()
                        ?? throw new NodeNotFoundException();
                    var window = Sap(logon, "OpenConnection", data.ConnectionName) as UiNode ?? throw new NodeNotFoundException();
                    return new SAPLogonResult { Window = new UiNodeX(window) };
                }
                catch (Exception) when (attempt < data.Retries)
                {
                    await Delay(data.DelayBetweenRetries, token);
                }
            }
        }

        /// <summary>
        /// The cell of the column in the row given by index, by a row selector or by the table's
        /// current row.
        /// </summary>
        public Task<ISAPTableCellResult> SAPGetTableCellAsync(SAPTableCellScopeData data, CancellationToken token = default)
        {
            var table = Node(data);
            var row = data.RowType switch
            {
                NSAPTableCellScopeRowType.Selected => Convert.ToUInt32(Sap(table, "CurrentCellRow")),
                NSAPTableCellScopeRowType.FullSelector => Convert.ToUInt32(Sap(table.FromSelector(data.RowSelector) ?? throw new NodeNotFoundException(), "Index")),
                _ => data.RowIndex,
            };
            var cell = Sap(table, "GetCell", row, data.Column) as UiNode ?? throw new NodeNotFoundException();
            return Task.FromResult<ISAPTableCellResult>(new SAPTableCellResult { Cell = new UiNodeX(cell), RowIndex = row });
        }

        public Task<ISAPReadStatusbarResult> SAPReadStatusbarAsync(SAPReadStatusbarData data, CancellationToken token = default)
        {
            var bar = Node(data);
            return Task.FromResult<ISAPReadStatusbarResult>(new SAPReadStatusbarResult
            {
                MessageType = Sap(bar, "MessageType")?.ToString(),
                MessageText = Sap(bar, "Text")?.ToString(),
                MessageId = Sap(bar, "MessageId")?.ToString(),
                MessageNumber = Sap(bar, "MessageNumber")?.ToString(),
                MessageData = (Sap(bar, "MessageParameter") as object[])?.Select(p => p?.ToString()).ToArray(),
            });
        }

        /// <summary>
        /// One date, a range or a week of the year selected in the calendar; SAP takes dates as
        /// yyyyMMdd.
        /// </summary>
        public Task SAPSelectDatesInCalendarAsync(SAPSelectDatesInCalendarData data, CancellationToken token = default)
        {
            var calendar = Node(data);
            _ = data.SelectType switch
            {
                NDateSelectionType.NDateSelectionType_Week => Sap(calendar, "SelectWeek", data.Week, data.Year),
                NDateSelectionType.NDateSelectionType_DateInterval => Sap(calendar, "SelectRange", data.StartDate.ToString("yyyyMMdd"), data.EndDate.ToString("yyyyMMdd")),
                _ => Sap(calendar, "SelectRange", data.Date.ToString("yyyyMMdd"), data.Date.ToString("yyyyMMdd")),
            };
            return Task.CompletedTask;
        }

        /// <summary>
        /// The driver node of the data's element, given the data's timeout.
        /// </summary>
        private static UiNode Node(IActivityData data)
        {
            var node = data.NodeX?.AsDriver() ?? throw new NodeNotFoundException();
            if (data.Timeout > 0)
            {
                node.timeout = data.Timeout;
            }

            return node;
        }

        /// <summary>
        /// The point of the element (of its clipping region, for a text or image found in it),
        /// relative to its top-left corner, at the offset from its corner, side or centre; the
        /// offset is scaled to the screen's DPI when asked.
        /// </summary>
        private Point Offset(IActivityData data, NPosition position, float offsetX, float offsetY, bool scaleByDpi) =>
            Offset(data.NodeX, position, offsetX, offsetY, scaleByDpi);

        private Point Offset(IUiNodeX nodeX, NPosition position, float offsetX, float offsetY, bool scaleByDpi = false)
        {
            var offset = scaleByDpi ? _driverService.ScaleByDPI(nodeX, offsetX, offsetY) : new Point((int)offsetX, (int)offsetY);
            var size = position is NPosition.TopLeft or NPosition.Exact or NPosition.Absolute ? Size.Empty : _driverService.GetPosition(nodeX, includeImageRect: true)?.Size ?? Size.Empty;
            var origin = position switch
            {
                NPosition.TopRight => new Point(size.Width, 0),
                NPosition.BottomLeft => new Point(0, size.Height),
                NPosition.BottomRight => new Point(size.Width, size.Height),
                NPosition.Left => new Point(0, size.Height / 2),
                NPosition.Center => new Point(size.Width / 2, size.Height / 2),
                _ => Point.Empty,
            };
            return new Point(origin.X + offset.X, origin.Y + offset.Y);
        }

        /// <summary>
        /// The driver's click at the point of the element; the project's enumerations go to the
        /// driver's by value.
        /// </summary>
        private static void Click(UiNode node, Point point, NClickType clickType, NMouseButton button, InputMethod inputMethod, CursorMotionType motion, NKeyModifiers modifiers) =>
            node.Click(point.X, point.Y, (UiClickType)clickType, (UiMouseButton)button, (UiInputMethod)inputMethod, (UiCursorMotionType)motion, 0, (UiKeyModifier)modifiers);

        /// <summary>
        /// Lets the driver act on the element even while it is disabled, when the data asks for it.
        /// </summary>
        private static void AlterIfDisabled(UiNode node, bool alter)
        {
            if (alter)
            {
                node.alterIfDisabled = true;
            }
        }

        private static bool IsChecked(object value) =>
            value is bool isChecked ? isChecked : value?.ToString() is { } text && (text == "1" || text.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Calls a method or reads a property of the SAP GUI control behind the element.
        /// </summary>
        private static object Sap(UiNode node, string member, params object[] args) => node.InvokeActiveX(member, default, args);

        private static UiNode Field(UiNode window, string id) => window.FromSelector($"<sap id='{id}' />") ?? throw new NodeNotFoundException();

        private static Task Delay(int milliseconds, CancellationToken token) => milliseconds > 0 ? Task.Delay(milliseconds, token) : Task.CompletedTask;

        private static Image CaptureScreen(Rectangle area)
        {
            var image = new Bitmap(Math.Max(area.Width, 1), Math.Max(area.Height, 1));
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.CopyFromScreen(area.Location, Point.Empty, area.Size);
            }

            return image;
        }

        /// <summary>
        /// The path itself when no file has it, else the first free "name (n).ext" beside it.
        /// </summary>
        private static string NewFileName(string path)
        {
            var candidate = path;
            for (var n = 1; File.Exists(candidate); n++)
            {
                candidate = Path.Combine(Path.GetDirectoryName(path), $"{Path.GetFileNameWithoutExtension(path)} ({n}){Path.GetExtension(path)}");
            }

            return candidate;
        }
    }
}
