using System.Collections.Generic;
using System.Drawing;
using UiPath;
using UiPath.Core;
using Xunit;
using Region = UiPath.Core.Region;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class UiElementTests
    {
        private static StandInUiNode Node(string tag, Rectangle bounds, params (string Name, string Value)[] attributes)
        {
            var values = new Dictionary<string, string>();
            foreach (var (name, value) in attributes)
            {
                values[name] = value;
            }

            return new StandInUiNode(tag, values, bounds);
        }

        [Fact]
        public void ElementLiesInItsWindowAndItsSelectorIsRelativeToTheWindowSelector()
        {
            var button = Node("ctrl", new Rectangle(150, 160, 80, 30), ("name", "OK"));
            var window = Node("wnd", new Rectangle(100, 100, 800, 600), ("app", "notepad.exe"));
            Node("desktop", new Rectangle(0, 0, 1920, 1080)).Add(window.Add(button));

            var element = UiElement.From(button);
            var top = element.TopParent(false);

            Assert.Equal(new Rectangle(50, 60, 80, 30), element.IntersectNode(top).Rectangle);
            Assert.Equal("<ctrl name='OK' />", element.ComputePartialSelector(top.Selector).ToString());
            Assert.Null(element.ComputePartialSelector(new Selector("<wnd app='calc.exe' />")));
        }

        [Fact]
        public void ElementPartlyOutsideTheWindowIsCutToTheWindow()
        {
            var menu = Node("ctrl", new Rectangle(850, 650, 100, 100), ("name", "Menu"));
            var window = Node("wnd", new Rectangle(100, 100, 800, 600), ("app", "notepad.exe"));
            Node("desktop", new Rectangle(0, 0, 1920, 1080)).Add(window.Add(menu));

            var element = UiElement.From(menu);

            Assert.Equal(new Rectangle(750, 550, 50, 50), element.IntersectNode(element.TopParent()).Rectangle);
        }

        [Fact]
        public void TreeItemIsFoundFromAnElementInsideIt()
        {
            var label = Node("webctrl", new Rectangle(10, 10, 50, 10), ("tag", "SPAN"), ("subsystem", "webctrl"));
            var item = Node("webctrl", new Rectangle(10, 10, 100, 20), ("aria-role", "treeitem"));
            var tree = Node("webctrl", new Rectangle(0, 0, 200, 400), ("aria-role", "tree"));
            var page = Node("html", new Rectangle(0, 0, 800, 600), ("app", "chrome.exe"));
            Node("desktop", new Rectangle(0, 0, 1920, 1080)).Add(page.Add(tree.Add(item.Add(label))));

            var element = UiElement.From(label);

            Assert.True(element.IsWebCtrlSubsystem());
            Assert.False(element.IsSapSubsystem());
            Assert.Equal("treeitem", element.FindTreeNodeContainer().Get("aria-role"));
            Assert.Equal("tree", element.FindTreeNodeContainer().FindTreeContainer().Get("aria-role"));
            Assert.Null(UiElement.From(page).FindTreeNodeContainer());
        }

        [Fact]
        public void ClippingRegionIsStoredAtDisplayScaleOne()
        {
            var element = new UiElement { ScaleFactor = 1.5, ClippingRegion = new Region(30, 15, 90, 45) };

            Assert.Equal(new Rectangle(20, 10, 60, 30), element.ClippingRegion_Normalized.Rectangle);
            Assert.Null(new UiElement().ClippingRegion_Normalized);
        }
    }
}
