using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Recorder;
using UiPath.UIAutomationNext.Recorder.Contracts;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class DriverSelectionProviderTests
    {
        /// <summary>
        /// The studio.exe window also covers (20,15). Ignoring its handle 2 is what lets that point
        /// reach OK, at x 10..60 and y 10..30 inside notepad. The mstsc.exe window holds (600,600)
        /// and has no children, and (950,50) lies in no window.
        /// </summary>
        private readonly DriverStart _start = new DriverStart(@"<desktop bounds='0,0,1000,1000'>
            <wnd app='studio.exe' hwnd='2' bounds='0,0,100,100' />
            <wnd app='notepad.exe' hwnd='1' bounds='0,0,400,300'><ctrl name='OK' bounds='10,10,50,20' /></wnd>
            <wnd app='mstsc.exe' hwnd='3' bounds='500,500,400,300' /></desktop>");

        private static DriverSelectionProvider Provider =>
            new DriverSelectionProvider(RuntimeServiceResolver.Get<IDriverService>(), RuntimeServiceResolver.Get<ISelectorService>());

        [Fact]
        public async Task AnElementLookupFindsTheElementUnderThePointPastTheIgnoredWindowsAndAWindowLookupItsWindow()
        {
            var request = new NodeAtPositionRequest { Point = new Point(20, 15), Strategy = SelectorStrategy.UIA, IgnoredWindowsHandles = new[] { 2 } };

            var element = await Provider.GetNodeAtPositionAsync(request, CancellationToken.None);
            // Topmost asks for the window under the point rather than the element.
            request.SelectionType = SelectionType.Topmost;
            var window = Provider.GetNodeAtPosition(request, CancellationToken.None);

            Assert.Same(_start.Find("<ctrl name='OK' />"), element.Node.AsDriver());
            Assert.Equal(SelectionResultCode.NodeFound, element.ResultCode);
            Assert.Same(_start.Find("<wnd app='notepad.exe' />"), window.Node.AsDriver());
            Assert.Equal(SelectionResultCode.Success, window.ResultCode);
        }

        [Fact]
        public void TheBareWindowOfARemoteDesktopClientIsReportedAndAPointWithNoElementPicksNone()
        {
            Assert.Equal(SelectionResultCode.RdpError, Provider.GetNodeAtPosition(new NodeAtPositionRequest { Point = new Point(600, 600) }, CancellationToken.None).ResultCode);
            Assert.Equal(SelectionResultCode.ElementNotPicked, Provider.GetNodeAtPosition(new NodeAtPositionRequest { Point = new Point(950, 50) }, CancellationToken.None).ResultCode);
        }
    }
}
