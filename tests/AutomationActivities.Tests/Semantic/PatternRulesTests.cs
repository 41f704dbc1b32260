using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Shared.Patterns;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class PatternRulesTests
    {
        /// <summary>
        /// One collection holding a single rule named name. The include names another collection by
        /// its key name, e.g. "BambooHrPatterns".
        /// </summary>
        private static string Rules(string name, string include) =>
            $@"<patterns xmlns:uipath=""http://uipath.org/patterns/uipath.xsd"">
                 <!-- one rule -->
                 <match>
                   <metadata><name>{name}</name></metadata>
                   <pattern><form uipath:id=""form""><input uipath:id=""box"" /></form></pattern>
                 </match>
                 <includes><resource>{include}</resource></includes>
               </patterns>";

        [Fact]
        public async Task TheRulesOfAKeyAreReadWithTheRulesTheyInclude()
        {
            // generic includes the bamboo rules by key name, and the bamboo rules include nothing.
            var manager = CreateManager((ServerConfigurationPatternsKey.GenericPatterns, Rules("generic", "BambooHrPatterns")),
                (ServerConfigurationPatternsKey.BambooHrPatterns, "<patterns><match><metadata><name>bamboo</name></metadata><pattern><div /></pattern></match></patterns>"));
            var collections = new List<PatternsCollection> { await manager.GetPatternsAsync(ServerConfigurationPatternsKey.GenericPatterns, null, CancellationToken.None) };

            // The included collections are added to the list, after the collection that includes
            // them.
            await manager.GetIncludedPatterns(collections, new GraphDependency<ServerConfigurationPatternsKey>(), null, CancellationToken.None);

            // The rules come out in order: the including collection first, then the included one.
            Assert.Equal(new[] { "generic", "bamboo" }, collections.SelectMany(c => c.Patterns).Select(p => p.Info.Name));
        }

        [Fact]
        public async Task RulesThatIncludeEachOtherAreRefused()
        {
            // generic includes bamboo and bamboo includes generic again, so following the includes
            // would never end.
            var manager = CreateManager((ServerConfigurationPatternsKey.GenericPatterns, Rules("generic", "BambooHrPatterns")),
                (ServerConfigurationPatternsKey.BambooHrPatterns, Rules("bamboo", "GenericPatterns")));
            var collections = new List<PatternsCollection> { await manager.GetPatternsAsync(ServerConfigurationPatternsKey.GenericPatterns, null, CancellationToken.None) };

            await Assert.ThrowsAsync<UnsupportedPatternException>(() =>
                manager.GetIncludedPatterns(collections, new GraphDependency<ServerConfigurationPatternsKey>(), null, CancellationToken.None));
        }

        private static RulesManager CreateManager(params (ServerConfigurationPatternsKey Key, string Rules)[] rules)
        {
            var configuration = new Mock<IServerConfigurationService>();
            // Each key answers with its own rules text.
            foreach (var (key, text) in rules)
            {
                configuration.Setup(c => c.GetPatternsAsync(key, It.IsAny<CancellationToken>())).ReturnsAsync(text);
            }

            // One TagIdService serves the whole factory.
            var factory = new PatternFactory(new PatternDataFactory(new TagIdService()));
            return new RulesManager(configuration.Object, factory, new TaggedLoggerFactory(LogLevel.Off), Mock.Of<IConfigService>());
        }
    }
}
