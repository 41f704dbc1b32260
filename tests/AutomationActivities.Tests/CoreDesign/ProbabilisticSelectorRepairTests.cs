using System.Collections.Generic;
using System.Drawing;
using UiPath;
using UiPath.Core;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class ProbabilisticSelectorRepairTests
    {
        private static StandInUiNode Node(string tag, params (string Name, string Value)[] attributes)
        {
            var values = new Dictionary<string, string>();
            foreach (var (name, value) in attributes)
            {
                values[name] = value;
            }

            return new StandInUiNode(tag, values, new Rectangle(0, 0, 10, 10));
        }

        [Fact]
        public void AChangedAttributeIsDroppedAndTheRestStillFindsTheElement()
        {
            var ok = Node("ctrl", ("name", "OK"), ("role", "push button"));
            var window = Node("wnd", ("app", "notepad.exe"), ("title", "Untitled - Notepad"));
            var desktop = Node("desktop");
            desktop.Add(window.Add(ok));
            var repair = new ProbabilisticSelectorRepair(() => desktop);
            var selector = new Selector("<wnd app='notepad.exe' title='notes.txt - Notepad' /><ctrl name='OK' role='push button' />");

            Assert.True(repair.TryRepairSelector(null, new UiElement { ScaleFactor = 1.5 }, selector.GetTags(), out var hierarchy));

            Assert.Equal(2, hierarchy.Length);
            Assert.Equal(0.5, hierarchy[0].MatchRatio);
            Assert.False(hierarchy[0].IsExactMatch);
            Assert.Null(hierarchy[0].Tag.GetAttributeValue("title"));
            Assert.True(hierarchy[1].IsExactMatch);
            Assert.True(ReferenceEquals(ok, hierarchy[1].Element.NodeX is UiPath.UIAutomationNext.Contracts.IDriverUiNode d ? d.UiNode : null));
            Assert.Equal(1.5, hierarchy[1].Element.ScaleFactor);
        }

        [Fact]
        public void ATagThatMatchesWithNoneOfItsAttributesFails()
        {
            var desktop = Node("desktop");
            desktop.Add(Node("wnd", ("app", "notepad.exe")).Add(Node("ctrl", ("name", "OK"))));
            var repair = new ProbabilisticSelectorRepair(() => desktop);

            Assert.False(repair.TryRepairSelector(null, null, new Selector("<wnd app='notepad.exe' /><ctrl name='Cancel' />").GetTags(), out var hierarchy));
            Assert.Null(hierarchy);
            Assert.False(new ProbabilisticSelectorRepair(() => null).TryRepairSelector(null, null, new Selector("<wnd app='notepad.exe' />").GetTags(), out _));
        }
    }
}
