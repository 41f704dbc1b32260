using System.Collections.Generic;
using Moq;
using UiPath.Core.Activities.Properties;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;
using UiPath.UIAutomationNext.Activities.Rules.PerformanceAndReusability;
using UiPath.UIAutomationNext.Activities.Rules.ProjectAnatomy;
using UiPath.UIAutomationNext.Activities.Rules.Reliability;
using UiPath.UIAutomationNext.Activities.Rules.Security;
using UiPath.UIAutomationNext.Properties;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    /// <summary>
    /// The rules run on models of activities, which they read by type name alone; the activities'
    /// own types need the workflow runtime to load.
    /// </summary>
    public class AnalyzerRulesTests
    {
        private static IActivityModel ClassicActivity(string argument, string expression) =>
            Mock.Of<IActivityModel>(a => a.Type == "UiPath.Core.Activities.Click, UiPath.Core.Activities" && a.DisplayName == "Click" &&
                a.Arguments == new List<IArgumentModel> { Mock.Of<IArgumentModel>(m => m.DisplayName == argument && m.DefinedExpression == expression) });

        private static IArgumentModel Argument(string displayName, string expression) =>
            Mock.Of<IArgumentModel>(m => m.DisplayName == displayName && m.DefinedExpression == expression);

        /// <summary>
        /// An activity of this build, whose types all live in the library's assembly.
        /// </summary>
        private static IActivityModel Activity(string typeName, List<IArgumentModel> arguments) =>
            Mock.Of<IActivityModel>(a => a.Type == typeName + ", " + typeof(LargeIdxInSelectorsRule).Assembly.FullName &&
                a.DisplayName == typeName.Substring(typeName.LastIndexOf('.') + 1) && a.Arguments == arguments);

        private static Rule<IActivityModel> BlockedSites()
        {
            var rule = WhitelistBlacklistAppsUrlsRule.Get();
            rule.Parameters["blacklistUrls"].Value = "badsite.com";
            return rule;
        }

        [Fact]
        public void ADelayWrittenAsANumberIsReportedAndOneFromAVariableIsNot()
        {
            var rule = HardcodedDelaysRule.Get();
            Assert.True(rule.Inspect(ClassicActivity(UiPath_Core_Activities.DelayAfter, "300"), rule).HasErrors);
            Assert.False(rule.Inspect(ClassicActivity(UiPath_Core_Activities.DelayAfter, "delay"), rule).HasErrors);
        }

        [Fact]
        public void AProjectIsReportedOnlyWhenAnActivityContinuesOnErrorLiterally()
        {
            var rule = ContinueOnErrorTrueRule.Get();
            IProjectModel Project(string continueOnError)
            {
                var workflow = Mock.Of<IWorkflowModel>(w => w.DisplayName == "Main" &&
                    w.Root == ClassicActivity(UiPath_Core_Activities.ContinueOnError, continueOnError));
                return Mock.Of<IProjectModel>(p => p.Workflows == new List<IWorkflowModel> { workflow });
            }

            Assert.True(rule.Inspect(Project("True"), rule).HasErrors);
            Assert.False(rule.Inspect(Project("False"), rule).HasErrors);
            Assert.False(rule.Inspect(Project("isRetry"), rule).HasErrors);
        }

        [Fact]
        public void AClassicSelectorOfThisBuildIsReadBySelectorRules()
        {
            var rule = LargeIdxInSelectorsRule.Get();
            IActivityModel Click(string selector) => Activity("UiPath.Core.Activities.Click", new List<IArgumentModel> { Argument(UiPath_Core_Activities.Selector, selector) });

            Assert.True(rule.Inspect(Click("\"<wnd app='notepad.exe' /><ctrl role='button' idx='5' />\""), rule).HasErrors);
            Assert.False(rule.Inspect(Click("\"<wnd app='notepad.exe' /><ctrl role='button' idx='1' />\""), rule).HasErrors);
        }

        [Fact]
        public void AnActivityWithoutTargetApplicationIsCheckedByItsOwnUrl()
        {
            var rule = BlockedSites();
            IActivityModel GoToUrl(string url) => Activity("UiPath.UIAutomationNext.Activities.NGoToUrl", new List<IArgumentModel> { Argument(UiPath_UIAutomationNext.PropertyUrl, url) });

            Assert.True(rule.Inspect(GoToUrl("\"https://www.badsite.com/login\""), rule).HasErrors);
            Assert.False(rule.Inspect(GoToUrl("\"https://www.example.org/login\""), rule).HasErrors);
        }

        [Fact]
        public void AQuotedUrlOfATargetApplicationOnTheBlockListIsReported()
        {
            var rule = BlockedSites();
            IActivityModel Card(string url)
            {
                var targetApplication = Mock.Of<IPropertyModel>(p => p.DisplayName == UiPath_UIAutomationNext.PropertyTargetApplication &&
                    p.Arguments == new List<IArgumentModel> { Argument(UiPath_UIAutomationNext.PropertyUrl, url) });
                var card = Activity("UiPath.UIAutomationNext.Activities.NApplicationCard", new List<IArgumentModel>());
                Mock.Get(card).Setup(a => a.Properties).Returns(new List<IPropertyModel> { targetApplication });
                return card;
            }

            Assert.True(rule.Inspect(Card("\"https://www.badsite.com/login\""), rule).HasErrors);
            Assert.False(rule.Inspect(Card("\"https://www.example.org/login\""), rule).HasErrors);
        }

        [Fact]
        public void EachOpenBrowserUrlLineCarriesTheTagTheRuleLooksForAndItsHeaderDoesNot()
        {
            // The rule cannot run here (it loads the Open Browser activity's type), so the texts it
            // reads back are checked as it formats them.
            Assert.Contains("*", string.Format(UiPath_UIAutomationNext.UI_ANA_016_Recommendation_Url, "https://example.org", "Main", "Open Browser"));
            Assert.DoesNotContain("*", UiPath_UIAutomationNext.UI_ANA_016_Recommendation);
        }
    }
}
