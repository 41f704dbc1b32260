using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class TargetValidationTests
    {
        private readonly DriverStart _start = new DriverStart();

        /// <summary>
        /// screenArea is in screen coordinates, while TargetArea is relative to the application
        /// window. A button at 150,150 in a window at 100,100 becomes 50,50.
        /// </summary>
        private async Task<ValidationResult> ValidateAsync(ITarget target, Rectangle screenArea)
        {
            // The application is started with DriverStart as the request, so its node is the
            // window that the Selector of DriverStart finds.
            var application = RuntimeServiceResolver.Get<IUiSystemX>().StartInteractiveApplication(_start);
            // ApplicationArea is the window's bounds: 100,100,800,600 on the default screen.
            var cache = new SessionDataApplicationCache(null) { Application = application, ApplicationArea = _start.Window.Bounds };
            var context = new ValidationContext
            {
                Target = target,
                TargetArea = new Rectangle(screenArea.X - cache.ApplicationArea.X, screenArea.Y - cache.ApplicationArea.Y, screenArea.Width, screenArea.Height),
                ApplicationCache = cache,
            };

            var service = new TargetValidationService(null, null, null, null, null);
            return (ValidationResult)await service.ValidateAsync(context, CancellationToken.None);
        }

        [Fact]
        public async Task ASelectorThatFindsOneElementAmongSeveralHitsTheTarget()
        {
            var save = _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            _start.AddButton("Cancel", new Rectangle(250, 150, 80, 30));

            var result = await ValidateAsync(new TestTarget("save", "<ctrl name='Save' />"), save.Bounds);

            // One enabled step and one element at the target's place give one valid key with that
            // step. The key count is 1.
            Assert.Equal(new[] { TargetSearchSteps.Selector }, result.ValidKeys.Single().Steps);
            Assert.Empty(result.DuplicateKeys);
            Assert.Equal(ValidationStatus.TargetHit, result.Validations.Single().Status);
            Assert.Equal(1, result.TotalKeyCount);
        }

        [Fact]
        public async Task ASelectorThatFindsTwoElementsReportsBothAsDuplicates()
        {
            var save = _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            _start.AddButton("Save", new Rectangle(150, 450, 80, 30));

            var result = await ValidateAsync(new TestTarget("save", "<ctrl name='Save' />"), save.Bounds);

            Assert.Empty(result.ValidKeys);
            Assert.Single(result.DuplicateKeys);
            // Both matches are reported relative to the window: 150,150 and 150,450, each minus
            // 100,100.
            Assert.Equal(new[] { new Rectangle(50, 50, 80, 30), new Rectangle(50, 350, 80, 30) }, result.DuplicateMatches.Select(m => m.Target.Region));
            Assert.Equal(ValidationStatus.Duplicates, result.Validations.Single().Status);
        }

        [Fact]
        public async Task AnAnchorTellsTheTargetFromItsDuplicate()
        {
            var save = _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            _start.AddButton("Save", new Rectangle(150, 450, 80, 30));
            _start.AddButton("Name", new Rectangle(250, 150, 80, 30));
            // The anchor finds a single element, so the target and anchor pair can tell the two
            // Save buttons apart.
            var target = new TestTarget("save", "<ctrl name='Save' />").WithAnchor(new TestTarget("name", "<ctrl name='Name' />"));

            var result = await ValidateAsync(target, save.Bounds);

            // The key's steps are one for the target and one for its anchor.
            Assert.Equal(new[] { TargetSearchSteps.Selector, TargetSearchSteps.Selector }, result.ValidKeys.Single().Steps);
            Assert.Empty(result.DuplicateMatches);
            Assert.All(result.Validations, v => Assert.Equal(ValidationStatus.TargetHit, v.Status));
        }

        [Fact]
        public async Task AnElementFoundElsewhereThanTheTargetIsNoMatch()
        {
            _start.AddButton("Save", new Rectangle(150, 150, 80, 30));
            var cancel = _start.AddButton("Cancel", new Rectangle(250, 150, 80, 30));

            // The selector finds one element, but at Save's place, not Cancel's. The status is
            // therefore NoMatches, not a hit.
            var result = await ValidateAsync(new TestTarget("save", "<ctrl name='Save' />"), cancel.Bounds);

            Assert.Empty(result.ValidKeys);
            Assert.Empty(result.DuplicateKeys);
            Assert.Equal(ValidationStatus.NoMatches, result.Validations.Single().Status);
        }

        [Fact]
        public async Task WithoutAnApplicationCacheThereIsNoResultAndWithoutStepsAnEmptyOne()
        {
            var service = new TargetValidationService(null, null, null, null, null);
            // Without an application cache the result is null.
            Assert.Null(await service.ValidateAsync(new ValidationContext { Target = new TestTarget("save", "<ctrl name='Save' />") }, CancellationToken.None));

            // A blank selector leaves no valid step, so the result is empty rather than null.
            var result = await ValidateAsync(new TestTarget("save", " "), Rectangle.Empty);

            Assert.Empty(result.Validations);
            Assert.Empty(result.ValidKeys);
        }
    }
}
