using System.Drawing;
using AutomationActivities.Tests.AutomationCore;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.RuntimeAnalyze
{
    public class TargetMatchesContainerTests
    {
        private static TargetStepSearchResult Found(ITarget target, params Rectangle[] regions) => new TargetStepSearchResult
        {
            Target = target,
            Step = TargetSearchSteps.Selector,
            Matches = System.Array.ConvertAll(regions, r => (IElementMatch)new ElementMatch(r, 1))
        };

        [Fact]
        public void TheBestMatchIsTheTargetWithItsAnchorWhereItLayWhenIndicated()
        {
            var target = new TestTarget("target", "<ctrl name='ok' />") { DesignTimeRectangle = new Rectangle(100, 100, 20, 20) };
            var anchor = new TestTarget("anchor", "<ctrl name='label' />") { DesignTimeRectangle = new Rectangle(200, 100, 20, 20) };
            var container = new TargetMatchesContainer(target, new[] { anchor });
            // The target alone has two candidate regions and no anchor match yet, so no best match
            // can be picked.
            container.Add(Found(target, new Rectangle(0, 0, 20, 20), new Rectangle(300, 300, 20, 20)));

            Assert.Null(container.GetBestMatch());

            container.Add(Found(anchor, new Rectangle(400, 300, 20, 20)));
            var best = container.GetBestMatch();

            // At design time the anchor lies 100 to the right at the same height. Only (300, 300)
            // has the anchor (400, 300) at that offset.
            Assert.Equal(new Rectangle(300, 300, 20, 20), best.Target.Region);
            Assert.Equal(new Rectangle(400, 300, 20, 20), Assert.Single(best.Anchors).Region);
            // The target and anchor matches combine into one match.
            Assert.Single(container.GetAllMatches());
        }
    }
}
