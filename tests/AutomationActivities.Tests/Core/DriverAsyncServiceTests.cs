using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    /// <summary>
    /// Runs the async driver service against a desktop built by DriverStart, whose window sits at
    /// (100, 100), so a node's position relative to the window is its screen position minus (100,
    /// 100).
    /// </summary>
    public class DriverAsyncServiceTests
    {
        [Fact]
        public async Task ButtonsFoundUnderTheWindowHaveTheirIndexAndTheirRegionInTheWindow()
        {
            var start = new DriverStart();
            // These rectangles are absolute screen positions, which is the same frame
            // GetBulkPositionAsync uses with absolute: true.
            start.AddButton("OK", new Rectangle(150, 160, 80, 30));
            start.AddButton("Cancel", new Rectangle(250, 160, 80, 30));
            var service = RuntimeServiceResolver.Get<IDriverAsyncService>();
            var window = new UiNodeX(start.Window);

            var buttons = await service.GetDescendantsAsync(window, "<ctrl role='push button' />", 0, CancellationToken.None);

            Assert.Equal(2, buttons.Count);
            // The second of two matching buttons gets index 2. A selector that matches only the
            // first button gives it 0. A node that the selector does not match gives -1.
            Assert.Equal(2, await service.GetNodeIdxAsync(buttons[1], window, "<ctrl role='push button' />", 0));
            Assert.Equal(0, await service.GetNodeIdxAsync(buttons[0], window, "<ctrl name='OK' />", 0));
            Assert.Equal(-1, await service.GetNodeIdxAsync(buttons[1], window, "<ctrl name='OK' />", 0));
            // Relative to the window: (250 - 100, 160 - 100) = (150, 60).
            Assert.Equal(new Rectangle(150, 60, 80, 30), await service.GetPositionAsync(buttons[1], absolute: false));
            var positions = await service.GetBulkPositionAsync(buttons, absolute: true);
            // The bulk result is keyed by node, so it is read back in the order of buttons rather
            // than relied on for its own order.
            Assert.Equal(new[] { new Rectangle(150, 160, 80, 30), new Rectangle(250, 160, 80, 30) }, buttons.Select(b => positions[b]));
        }

        [Fact]
        public async Task AMultipleSearchGivesTheFirstMatchOfASelectorAndAllOfOneThatAsksForAll()
        {
            var start = new DriverStart();
            start.AddButton("OK", new Rectangle(150, 160, 80, 30));
            start.AddButton("Cancel", new Rectangle(250, 160, 80, 30));
            // Both entries use the same selector string. The result is keyed by these data
            // objects, so they stay two separate entries.
            var first = new PartialSelectorData { Selector = "<ctrl role='push button' />" };
            var all = new PartialSelectorData { Selector = "<ctrl role='push button' />", FindAll = true };

            var found = await RuntimeServiceResolver.Get<IDriverAsyncService>().MultiFindAsync(new UiNodeX(start.Window), new ISelectorData[] { first, all }, NWaitForReady.None, NElementVisibility.None);

            // Without FindAll, only the first match in window order is kept.
            Assert.Equal(new[] { "OK" }, found[first].Matches.Select(m => ((StandInUiNode)m.NodeX.AsDriver()).Get("name")));
            Assert.Equal(new[] { "OK", "Cancel" }, found[all].Matches.Select(m => ((StandInUiNode)m.NodeX.AsDriver()).Get("name")));
        }

        [Fact]
        public async Task AttributesAreReadAsTheAskedTypeAndAMissingOneGivesTheDefault()
        {
            // Attribute values are strings in the markup. 'True' must read as a bool, and the
            // webctrl subsystem counts as web but not as a browser.
            var start = new DriverStart("<desktop><wnd app='notepad.exe' isMinimized='True' subsystem='webctrl' /></desktop>");
            var service = RuntimeServiceResolver.Get<IDriverAsyncService>();
            var window = new UiNodeX(start.Window);

            Assert.True(await service.IsMinimizedAsync(window));
            Assert.True(await service.IsWebAsync(window));
            Assert.False(await service.IsBrowserAsync(window));
            // Url is absent from the markup, so the string read gives its default, null.
            Assert.Null(await service.GetValueAsync<string>(window, UiNodeAttribute.Url));
        }
    }
}
