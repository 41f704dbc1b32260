using AutomationActivities.Tests.AutomationCore;
using UiPath.Core;
using Xunit;

namespace AutomationActivities.Tests.CoreDesign
{
    public class ProbabilisticSelectorRepairTests
    {
        [Fact]
        public void AChangedAttributeIsDroppedAndTheRestStillFindsTheElement()
        {
            // The window on screen has a different title from the one in the selector. So the
            // first tag matches only once its title is dropped.
            var start = new DriverStart("<desktop><wnd app='notepad.exe' title='Untitled - Notepad'><ctrl name='OK' role='push button' /></wnd></desktop>");
            var selector = new Selector("<wnd app='notepad.exe' title='notes.txt - Notepad' /><ctrl name='OK' role='push button' />");

            Assert.True(new ProbabilisticSelectorRepair().TryRepairSelector(null, new UiElement { ScaleFactor = 1.5 }, selector.GetTags(), out var hierarchy));

            Assert.Equal(2, hierarchy.Length);
            // One of the first tag's two attributes survives (app kept, title dropped), giving 1
            // of 2 = 0.5.
            Assert.Equal(0.5, hierarchy[0].MatchRatio);
            Assert.False(hierarchy[0].IsExactMatch);
            Assert.Null(hierarchy[0].Tag.GetAttributeValue("title"));
            Assert.True(hierarchy[1].IsExactMatch);
            Assert.Same(start.Find("<ctrl name='OK' />"), hierarchy[1].Element.NodeX is UiPath.UIAutomationNext.Contracts.IDriverUiNode d ? d.UiNode : null);
            // The scale factor of the element passed in is carried onto the repaired element.
            Assert.Equal(1.5, hierarchy[1].Element.ScaleFactor);
        }

        [Fact]
        public void ATagThatMatchesWithNoneOfItsAttributesFails()
        {
            new DriverStart("<desktop><wnd app='notepad.exe'><ctrl name='OK' /></wnd></desktop>");

            // The ctrl tag has only a name, and no ctrl on screen has it. With no attribute left
            // to match, the repair fails and the hierarchy is null.
            Assert.False(new ProbabilisticSelectorRepair().TryRepairSelector(null, null, new Selector("<wnd app='notepad.exe' /><ctrl name='Cancel' />").GetTags(), out var hierarchy));
            Assert.Null(hierarchy);
        }
    }
}
