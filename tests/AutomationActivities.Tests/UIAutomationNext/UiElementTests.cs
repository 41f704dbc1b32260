using System.Drawing;
using AutomationActivities.Tests.AutomationCore;
using UiPath.Core;
using Xunit;
using Region = UiPath.Core.Region;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class UiElementTests
    {
        [Fact]
        public void ElementLiesInItsWindowAndItsSelectorIsRelativeToTheWindowSelector()
        {
            // The window starts at 100,100 and the OK button at 150,160 on screen.
            var start = new DriverStart("<desktop bounds='0,0,1920,1080'><wnd app='notepad.exe' bounds='100,100,800,600'><ctrl name='OK' bounds='150,160,80,30' /></wnd></desktop>");

            var element = UiElement.From(start.Find("<ctrl name='OK' />"));
            var top = element.TopParent(false);

            // The rectangle is relative to the window: 150-100 = 50 and 160-100 = 60.
            Assert.Equal(new Rectangle(50, 60, 80, 30), element.IntersectNode(top).Rectangle);
            // The partial selector drops the window tag.
            Assert.Equal("<ctrl name='OK' />", element.ComputePartialSelector(top.Selector).ToString());
            // The selector of another window yields null.
            Assert.Null(element.ComputePartialSelector(new Selector("<wnd app='calc.exe' />")));
        }

        [Fact]
        public void ElementPartlyOutsideTheWindowIsCutToTheWindow()
        {
            var start = new DriverStart("<desktop bounds='0,0,1920,1080'><wnd app='notepad.exe' bounds='100,100,800,600'><ctrl name='Menu' bounds='850,650,100,100' /></wnd></desktop>");

            var element = UiElement.From(start.Find("<ctrl name='Menu' />"));

            // The menu spans 850..950 by 650..750, and the window ends at 900,700, which leaves 50
            // by 50. Relative to the window that starts at 850-100 = 750 and 650-100 = 550.
            Assert.Equal(new Rectangle(750, 550, 50, 50), element.IntersectNode(element.TopParent()).Rectangle);
        }

        [Fact]
        public void TreeItemIsFoundFromAnElementInsideIt()
        {
            var start = new DriverStart(@"<desktop bounds='0,0,1920,1080'><html app='chrome.exe' bounds='0,0,800,600'>
                <webctrl aria-role='tree' bounds='0,0,200,400'><webctrl aria-role='treeitem' bounds='10,10,100,20'>
                <webctrl tag='SPAN' subsystem='webctrl' bounds='10,10,50,10' /></webctrl></webctrl></html></desktop>");

            var element = UiElement.From(start.Find("<webctrl tag='SPAN' />"));

            Assert.True(element.IsWebCtrlSubsystem());
            Assert.False(element.IsSapSubsystem());
            // The tree item and the tree are found by walking up the aria roles from the span.
            Assert.Equal("treeitem", element.FindTreeNodeContainer().Get("aria-role"));
            Assert.Equal("tree", element.FindTreeNodeContainer().FindTreeContainer().Get("aria-role"));
            // A window has no tree item above it, so the result is null.
            Assert.Null(UiElement.From(start.Window).FindTreeNodeContainer());
        }

        [Fact]
        public void ClippingRegionIsStoredAtDisplayScaleOne()
        {
            var element = new UiElement { ScaleFactor = 1.5, ClippingRegion = new Region(30, 15, 90, 45) };

            // The stored region is divided by the scale: 30/1.5 = 20, 15/1.5 = 10, 90/1.5 = 60 and
            // 45/1.5 = 30.
            Assert.Equal(new Rectangle(20, 10, 60, 30), element.ClippingRegion_Normalized.Rectangle);
            Assert.Null(new UiElement().ClippingRegion_Normalized);
        }
    }
}
