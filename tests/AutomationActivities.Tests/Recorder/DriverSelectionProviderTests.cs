using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Recorder;
using UiPath.UIAutomationNext.Recorder.Contracts;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class DriverSelectionProviderTests
    {
        private readonly ScreenNode _desktop = new ScreenNode("desktop", null, new Rectangle(0, 0, 1000, 1000));
        private readonly ScreenNode _notepad = new ScreenNode("wnd", new Dictionary<string, string> { ["app"] = "notepad.exe", ["hwnd"] = "1" }, new Rectangle(0, 0, 400, 300));
        private readonly ScreenNode _button = new ScreenNode("ctrl", new Dictionary<string, string> { ["name"] = "OK" }, new Rectangle(10, 10, 50, 20));
        private readonly ScreenNode _overlay = new ScreenNode("wnd", new Dictionary<string, string> { ["app"] = "studio.exe", ["hwnd"] = "2" }, new Rectangle(0, 0, 100, 100));
        private readonly ScreenNode _remote = new ScreenNode("wnd", new Dictionary<string, string> { ["app"] = "mstsc.exe", ["hwnd"] = "3" }, new Rectangle(500, 500, 400, 300));

        public DriverSelectionProviderTests()
        {
            _desktop.Add(_overlay).Add(_notepad.Add(_button)).Add(_remote);
        }

        private DriverSelectionProvider Provider =>
            new DriverSelectionProvider(new DriverService(new SelectorService(), null, () => _desktop), new SelectorService(), () => _desktop);

        [Fact]
        public async Task AnElementLookupFindsTheElementUnderThePointPastTheIgnoredWindowsAndAWindowLookupItsWindow()
        {
            var request = new NodeAtPositionRequest { Point = new Point(20, 15), Strategy = SelectorStrategy.UIA, IgnoredWindowsHandles = new[] { 2 } };

            var element = await Provider.GetNodeAtPositionAsync(request, CancellationToken.None);
            request.SelectionType = SelectionType.Topmost;
            var window = Provider.GetNodeAtPosition(request, CancellationToken.None);

            Assert.Same(_button, element.Node.AsDriver());
            Assert.Equal(SelectionResultCode.NodeFound, element.ResultCode);
            Assert.Equal(new[] { 2 }, _desktop.Skipped);
            Assert.Equal((int)SelectorStrategy.UIA, (int)_desktop.Strategy);
            Assert.Same(_notepad, window.Node.AsDriver());
            Assert.Equal(SelectionResultCode.Success, window.ResultCode);
        }

        [Fact]
        public void TheBareWindowOfARemoteDesktopClientIsReportedAndAPointWithNoElementPicksNone()
        {
            Assert.Equal(SelectionResultCode.RdpError, Provider.GetNodeAtPosition(new NodeAtPositionRequest { Point = new Point(600, 600) }, CancellationToken.None).ResultCode);
            Assert.Equal(SelectionResultCode.ElementNotPicked, Provider.GetNodeAtPosition(new NodeAtPositionRequest { Point = new Point(950, 50) }, CancellationToken.None).ResultCode);
        }

        /// <summary>
        /// A stand-in node that answers what the driver finds under a screen point: the deepest
        /// held element there, outside the skipped windows.
        /// </summary>
        private sealed class ScreenNode : StandInUiNode, UiNode
        {
            public ScreenNode(string tag, IDictionary<string, string> attributes, Rectangle bounds) : base(tag, attributes, bounds)
            {
            }

            public int[] Skipped { get; private set; }

            public UiSelectorStrategy Strategy { get; private set; }

            public new ScreenNode Add(StandInUiNode child)
            {
                base.Add(child);
                return this;
            }

            UiNode IUiElement2.Clone() => this;

            UiSelectorStrategy IUiElement2.strategy { get => Strategy; set => Strategy = value; }

            bool IUiElement2.IsElevated() => false;

            UiNode IUiElement2.FromScreenPoint2(int x, int y, int[] skipWnds)
            {
                Skipped = skipWnds;
                return Find(this, new Point(x, y), skipWnds);
            }

            private static UiNode Find(StandInUiNode parent, Point point, int[] skipWnds) => parent.Children
                .Where(c => c.Bounds.Contains(point) && !skipWnds.Contains(int.Parse(c.Get("hwnd") as string ?? "0")))
                .Select(c => Find(c, point, skipWnds) ?? c).FirstOrDefault();
        }
    }
}
