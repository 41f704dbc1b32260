using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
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

        [Fact]
        public async Task TheFuzzySelectorFindsTheTargetThatTheSelectorNoLongerFinds()
        {
            var save = _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            DriverStart.Add(_start.Window, "<ctrl name='Name' role='editable text' bounds='250,150,200,30' />");
            var target = new TestTarget("save", "<ctrl name='Save' />", TargetSearchSteps.Selector | TargetSearchSteps.FuzzySelector)
            {
                FuzzyPartialSelector = "<ctrl name='Save' role='push button' />",
            };

            Assert.Same(save, (await FindAsync(target)).Target.UiNode.AsDriver());

            save.Set("name", "Save all");
            var result = await FindAsync(target);

            Assert.Same(save, result.Target.UiNode.AsDriver());
            Assert.Equal(TargetSearchSteps.FuzzySelector, result.Target.SearchStep);
            Assert.Equal(new Rectangle(50, 50, 80, 30), result.Target.ElementMatch.Region);
        }

        [Fact]
        public async Task TheNativeTextFindsTheTargetWhereTheApplicationShowsTheText()
        {
            DriverStart.Add(_start.Window, "<ctrl role='text' text='Total: 42' bounds='150,450,120,20' />");

            var result = await FindAsync(new TestTarget("total", null, TargetSearchSteps.TextFindAll) { NativeText = "Total" });

            Assert.Equal(TargetSearchSteps.TextFindAll, result.Target.SearchStep);
            Assert.Equal(new Rectangle(50, 350, 120, 20), result.Target.ElementMatch.Region);
        }
    }
}
