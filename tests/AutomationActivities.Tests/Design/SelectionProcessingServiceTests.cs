using System.Collections.Generic;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using Moq;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Design
{
    /// <summary>
    /// The selection's targeting methods, read from the project settings of the element's UI
    /// system, and the full selector checks of the validation.
    /// </summary>
    public class SelectionProcessingServiceTests
    {
        [Fact]
        public async Task TheProjectSettingsOfTheWebSectionTurnOffTheSearchStepsOfAWebTarget()
        {
            var settings = new Mock<IProjectSettingsService>();
            // Out values for the settings mock. Moq hands back the value each variable holds at
            // setup.
            var off = false;
            var on = true;
            // Two keys of the Web section and one of the Desktop section. Only the Web ones should
            // apply to this target.
            settings.Setup(s => s.TryGetValue("UiPath.UiAutomation.Activities.Web.EnableFuzzySelector", out off)).Returns(true);
            settings.Setup(s => s.TryGetValue("UiPath.UiAutomation.Activities.Web.IgnoreSelectorsWithIdx", out on)).Returns(true);
            settings.Setup(s => s.TryGetValue("UiPath.UiAutomation.Activities.Desktop.EnableImage", out off)).Returns(true);
            var service = new SelectionProcessingService(null, null, settings.Object, new SelectorService(), null, null, null, null);

            // The html top tag makes the Web section the one read.
            var methods = await service.GetTargetingMethodSettingsAsync(null, "<html app='msedge.exe' /><webctrl tag='A' idx='2' />");
            var target = new TestTarget("link", "<webctrl tag='A' idx='2' />", TargetSearchSteps.Selector | TargetSearchSteps.FuzzySelector | TargetSearchSteps.Image);
            service.ApplyContextSearchSteps(target, methods, SelectionActivityType.Click);

            Assert.Equal("Web", methods.ProjectSettingsSection);
            // FuzzySelector is removed because fuzzy is off. Selector is removed because idx
            // selectors are ignored and this one has idx='2'. The Desktop image setting does not
            // apply, so Image stays.
            Assert.Equal(TargetSearchSteps.Image, target.SearchSteps);

            // A Get Text target takes no image, whatever the settings.
            target.SearchSteps = TargetSearchSteps.Image;
            service.ApplyContextSearchSteps(target, methods, SelectionActivityType.GetText);
            Assert.Equal(TargetSearchSteps.None, target.SearchSteps);
        }

        [Fact]
        public void ATriggerOnNativeEventsOffersOnlyTheFullSelectorVisibility()
        {
            var service = new SelectionProcessingService(null, null, null, null, null, null, null, null);

            // NativeMonitor offers only FullSelectorOnly, while Click offers three options in this
            // order.
            Assert.Equal("FullSelectorOnly", string.Join(",", service.GetVisibilityOptions(null, SelectionActivityType.NativeMonitor)));
            Assert.Equal("None,Interactive,Visible", string.Join(",", service.GetVisibilityOptions(null, SelectionActivityType.Click)));
        }

        [Fact]
        public async Task TheFuzzyAccuracyGoesDownOnlyToTheScoreOfTheIndicatedNode()
        {
            var indicated = Mock.Of<IUiNodeX>();
            var other = Mock.Of<IUiNodeX>();
            var driver = new Mock<IDriverAsyncService>();
            // Two nodes count as equal only when they are the same reference.
            driver.Setup(d => d.AreEqualAsync(It.IsAny<IUiNodeX>(), It.IsAny<IUiNodeX>())).ReturnsAsync((IUiNodeX a, IUiNodeX b) => a == b);
            var target = new TestTarget("name", "<webctrl id='name' />", TargetSearchSteps.Selector | TargetSearchSteps.FuzzySelector) { FuzzyAccuracy = 0.8 };
            UiPath.Shared.Anchor2.ElementMatches.TargetElementMatch<ITarget, TargetSearchSteps> Match(IUiNodeX node, double score) => new()
            {
                Target = target,
                SearchStep = TargetSearchSteps.FuzzySelector,
                ElementMatch = Mock.Of<IUiNodeElementMatch>(m => m.Node == node && m.Score == score)
            };
            // The other node scores 0.5 and the indicated node 0.634.
            var matches = new[] { Match(other, 0.5), Match(indicated, 0.634) };
            var result = Mock.Of<ISearchResult>(r => r.SearchStepMatches == matches);
            var service = new SelectionProcessingService(driver.Object, null, null, null, null, null, null, null);

            Assert.True(await service.UpdateFuzzyMatchesIfRequiredAsync(new Dictionary<ITarget, IUiNodeX> { [target] = indicated }, result));
            // Accuracy drops from 0.8 to the indicated node's score at two decimals, 0.63, not to
            // the other node's 0.5.
            Assert.Equal(0.63, target.FuzzyAccuracy);
            // At 0.63 the accuracy is already within the indicated score, so nothing changes and
            // false is returned.
            Assert.False(await service.UpdateFuzzyMatchesIfRequiredAsync(new Dictionary<ITarget, IUiNodeX> { [target] = indicated }, result));
        }

        [Fact]
        public void OnlyAMatchOfTheTargetByItsFullSelectorCounts()
        {
            var service = new SelectionProcessingService(null, null, null, null, null, null, null, null);
            var target = new Mock<ITarget>();
            var anchor = new Mock<ITarget>();
            anchor.Setup(a => a.IsAnchor()).Returns(true);
            ITargetStepSearchResult Result(ITarget t, TargetSearchSteps step) => Mock.Of<ITargetStepSearchResult>(r =>
                r.Target == t && r.Step == step && r.Matches == new[] { Mock.Of<UiPath.Shared.Anchor2.ElementMatches.IElementMatch>() });

            // A Selector match of an anchor does not count, and neither does a FuzzySelector match
            // of the target.
            Assert.False(service.HasTargetFullSelectorMatch(new[] { Result(anchor.Object, TargetSearchSteps.Selector), Result(target.Object, TargetSearchSteps.FuzzySelector) }));
            Assert.True(service.HasTargetFullSelectorMatch(new[] { Result(anchor.Object, TargetSearchSteps.Selector), Result(target.Object, TargetSearchSteps.Selector) }));
        }
    }
}
