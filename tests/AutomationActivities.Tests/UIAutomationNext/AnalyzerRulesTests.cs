using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Moq;
using UiPath.Core.Activities.Properties;
using UiPath.Studio.Analyzer.Models;
using UiPath.UIAutomationNext.Activities.Rules.PerformanceAndReusability;
using UiPath.UIAutomationNext.Activities.Rules.ProjectAnatomy;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Rules;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    /// <summary>
    /// The rules that read this package's own activities load their types, which need the workflow
    /// runtime; these run on the classic activities, which the rules read by name alone.
    /// </summary>
    public class AnalyzerRulesTests
    {
        /// <summary>
        /// A classic Click activity known only by its type name, with the one argument given.
        /// Mock.Of builds it from the property equalities.
        /// </summary>
        private static IActivityModel ClassicActivity(string argument, string expression) =>
            Mock.Of<IActivityModel>(a => a.Type == "UiPath.Core.Activities.Click, UiPath.Core.Activities" && a.DisplayName == "Click" &&
                a.Arguments == new List<IArgumentModel> { Mock.Of<IArgumentModel>(m => m.DisplayName == argument && m.DefinedExpression == expression) });

        [Fact]
        public void ADelayWrittenAsANumberIsReportedAndOneFromAVariableIsNot()
        {
            var rule = HardcodedDelaysRule.Get();
            // A literal number is reported; a variable name is not, whatever it holds.
            Assert.True(rule.Inspect(ClassicActivity(UiPath_Core_Activities.DelayAfter, "300"), rule).HasErrors);
            Assert.False(rule.Inspect(ClassicActivity(UiPath_Core_Activities.DelayAfter, "delay"), rule).HasErrors);
        }

        [Fact]
        public void AProjectIsReportedOnlyWhenAnActivityContinuesOnErrorLiterally()
        {
            var rule = ContinueOnErrorTrueRule.Get();
            // The project holds one workflow whose root is the activity.
            IProjectModel Project(string continueOnError)
            {
                var workflow = Mock.Of<IWorkflowModel>(w => w.DisplayName == "Main" &&
                    w.Root == ClassicActivity(UiPath_Core_Activities.ContinueOnError, continueOnError));
                return Mock.Of<IProjectModel>(p => p.Workflows == new List<IWorkflowModel> { workflow });
            }

            // Only the literal True is reported. A variable such as isRetry is not taken as true.
            Assert.True(rule.Inspect(Project("True"), rule).HasErrors);
            Assert.False(rule.Inspect(Project("False"), rule).HasErrors);
            Assert.False(rule.Inspect(Project("isRetry"), rule).HasErrors);
        }

        [Fact]
        public void AQuotedUrlOnTheBlockListIsRefusedAndAnotherIsNot()
        {
            // The rule reads its settings through this key lookup, and only blacklistUrls has a
            // value.
            var definition = new WhitelistBlacklistAppsUrlsRuleDefinition(key => key == "blacklistUrls" ? "badsite.com" : null);

            // The URL comes quoted, as an expression literal. The www host still matches the
            // listed badsite.com.
            Assert.False(definition.IsValidUrl("\"https://www.badsite.com/login\""));
            Assert.True(definition.IsValidUrl("\"https://www.example.org/login\""));
        }

        [Fact]
        public void EachOpenBrowserUrlLineCarriesTheTagTheRuleLooksForAndItsHeaderDoesNot()
        {
            // The rule cannot run here (it loads the Open Browser activity's type), so the texts it
            // reads back are checked as it formats them.
            Assert.Contains("*", string.Format(UiPath_UIAutomationNext.UI_ANA_016_Recommendation_Url, "https://example.org", "Main", "Open Browser"));
            // The header carries no "*", so the URL lines can be told apart from it.
            Assert.DoesNotContain("*", UiPath_UIAutomationNext.UI_ANA_016_Recommendation);
        }

        [Fact]
        public void TheNewerApplicationsAndTargetsShowTheirSelectorsAndUrlUnderTheNamesTheRulesLookFor()
        {
            // Their arguments need the workflow runtime, so their members are read as metadata, and
            // each name is made from the attribute's key as the host has the attribute make it.
            var library = typeof(LocalizedDisplayNameAttribute).Assembly.Location;
            // The runtime's assemblies and the library's own folder together let the library's
            // references resolve as metadata.
            var paths = Directory.GetFiles(RuntimeEnvironment.GetRuntimeDirectory(), "*.dll").Concat(Directory.GetFiles(Path.GetDirectoryName(library), "*.dll"));
            // A metadata context inspects types without running them, so the workflow runtime
            // never has to load.
            using var context = new MetadataLoadContext(new PathAssemblyResolver(paths));
            var assembly = context.LoadFromAssemblyPath(library);
            // Types from a metadata context are not the runtime's Type objects, so the attribute
            // is matched by full name. A real attribute is built from its first argument, the key,
            // so DisplayName resolves as the host resolves it.
            string DisplayName(string type, string member) => new LocalizedDisplayNameAttribute((string)assembly.GetType(type).GetProperty(member)
                .GetCustomAttributesData().Single(a => a.Constructor.DeclaringType.FullName == typeof(LocalizedDisplayNameAttribute).FullName).ConstructorArguments[0].Value).DisplayName;

            const string App = "UiPath.UIAutomationNext.TargetApp", Target = "UiPath.UIAutomationNext.Activities.Target", Anchorable = "UiPath.UIAutomationNext.Activities.TargetAnchorable";
            Assert.Equal(UiPath_UIAutomationNext.PropertySelector, DisplayName(App, "Selector"));
            Assert.Equal(UiPath_UIAutomationNext.PropertyUrl, DisplayName(App, "Url"));
            Assert.Equal(UiPath_UIAutomationNext.PropertyFilePath, DisplayName(App, "FilePath"));
            Assert.Equal(UiPath_UIAutomationNext.PropertyArguments, DisplayName(App, "Arguments"));
            Assert.Equal(UiPath_UIAutomationNext.PropertyScopeSelector, DisplayName(Anchorable, "ScopeSelectorArgument"));
            Assert.Equal(UiPath_UIAutomationNext.PropertyPartialSelector, DisplayName(Target, "FullSelectorArgument"));
            Assert.Equal(UiPath_UIAutomationNext.PropertyFuzzyPartialSelector, DisplayName(Target, "FuzzySelectorArgument"));
            // Anchor0 to Anchor2 show under the Anchor1 to Anchor3 names, since the display names
            // count from one.
            Assert.Equal(new[] { UiPath_UIAutomationNext.PropertyAnchor1, UiPath_UIAutomationNext.PropertyAnchor2, UiPath_UIAutomationNext.PropertyAnchor3 },
                new[] { "Anchor0", "Anchor1", "Anchor2" }.Select(a => DisplayName(Anchorable, a)));
        }
    }
}
