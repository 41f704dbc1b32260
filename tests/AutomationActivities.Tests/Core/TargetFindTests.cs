using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class TargetFindTests
    {
        private readonly DriverStart _start = new DriverStart();

        private Task<ISearchResult> FindAsync(ITarget target, bool anchorRequired = false)
        {
            var request = new TargetFindRequest
            {
                Target = target,
                Timeout = 0,
                IsAnchorSearchRequired = anchorRequired,
                ApplicationRuntimeData = new ApplicationCardRuntimeData { TopParent = new UiNodeX(_start.Window) },
            };
            return RuntimeServiceResolver.Get<ITargetFindService>().FindAsync(request, CancellationToken.None);
        }

        [Fact]
        public async Task TheAnchorPicksTheTargetAmongItsDuplicates()
        {
            _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            var save = _start.AddButton("Save", new Rectangle(150, 450, 80, 30));
            _start.AddButton("Name", new Rectangle(250, 450, 80, 30));
            var target = new TestTarget("save", "<ctrl name='Save' />") { DesignTimeRectangle = new Rectangle(10, 10, 80, 30) }
                .WithAnchor(new TestTarget("name", "<ctrl name='Name' />") { DesignTimeRectangle = new Rectangle(110, 10, 80, 30) });

            var result = await FindAsync(target);

            Assert.Same(save, result.Target.UiNode.AsDriver());
            Assert.Equal(new Rectangle(50, 350, 80, 30), result.Target.ElementMatch.Region);
            Assert.Single(result.Anchors);
        }

        [Fact]
        public async Task AMissingAnchorFailsTheSearchOnlyWhenAnchorsAreRequired()
        {
            var save = _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            var target = new TestTarget("save", "<ctrl name='Save' />") { DesignTimeRectangle = new Rectangle(10, 10, 80, 30) }
                .WithAnchor(new TestTarget("name", "<ctrl name='Name' />") { DesignTimeRectangle = new Rectangle(110, 10, 80, 30) });

            Assert.Same(save, (await FindAsync(target)).Target.UiNode.AsDriver());
            Assert.Null((await FindAsync(target, anchorRequired: true)).Target);
        }

        [Fact]
        public async Task DuplicatesThatNothingTellsApartLeaveTheTargetAmbiguous()
        {
            _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            _start.AddButton("Save", new Rectangle(150, 450, 80, 30));

            var result = await FindAsync(new TestTarget("save", "<ctrl name='Save' />"));

            Assert.Null(result.Target);
            Assert.Equal(2, result.AllMatches.Count);
        }
    }
}
