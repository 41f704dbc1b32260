using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    /// <summary>
    /// Loads the pattern rules that the server configuration holds under a key: a document whose
    /// match elements are the patterns and whose includes element names the keys of other rules to
    /// apply with them. A document that cannot be read gives no rules, logged; in debug mode its
    /// fault reaches the caller as a DevUnsupportedPatternException.
    /// </summary>
    internal class RulesManager : IRulesManager
    {
        private readonly IServerConfigurationService _serverConfigurationService;
        private readonly IPatternFactory _patternFactory;
        private readonly ITaggedLogger _logger;
        private readonly IConfigService _configService;

        public RulesManager(IServerConfigurationService serverConfigurationService, IPatternFactory patternFactory,
            ITaggedLoggerFactory loggerFactory, IConfigService configService)
        {
            _serverConfigurationService = serverConfigurationService;
            _patternFactory = patternFactory;
            _logger = loggerFactory.Create<RulesManager>();
            _configService = configService;
        }

        public async Task<PatternsCollection> GetPatternsAsync(ServerConfigurationPatternsKey keys, Type frameworkInfoType, CancellationToken token)
        {
            var text = await _serverConfigurationService.GetPatternsAsync(keys, token);
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            try
            {
                var document = XDocument.Parse(text);
                document.DescendantNodes().OfType<XComment>().Remove();
                var patterns = document.Root.Elements()
                    .Where(e => e.Name.LocalName == PatternConstants.MatchTag)
                    .Select(e => _patternFactory.From(e, frameworkInfoType))
                    .ToList();
                var includes = document.Root.ElementIgnoreNamespace(PatternConstants.IncludesTag) is { } includesXml
                    ? PatternIncludesBuilder.FromXml(includesXml)
                    : new PatternIncludes();

                return PatternsCollection.Create(patterns, includes, keys);
            }
            catch (Exception e) when (e is UnsupportedPatternException or System.Xml.XmlException)
            {
                _logger.Error?.Write($"GetPatternsAsync ::: the patterns of {keys} cannot be read: {e.Message}");
                if (_configService.IsDebugModeEnabled)
                {
                    throw new DevUnsupportedPatternException($"The patterns of {keys} cannot be read.", e);
                }

                return null;
            }
        }

        /// <summary>
        /// Adds to the list the rules that its rules include, and those that these include in turn,
        /// each key loaded once with the framework info of its own extractor. An include that
        /// closes a cycle is refused.
        /// </summary>
        public async Task GetIncludedPatterns(IList<PatternsCollection> patternsCollections,
            GraphDependency<ServerConfigurationPatternsKey> graphDependency,
            Func<ServerConfigurationPatternsKey, IDOMExtractorFramework> domExtractorFramework, CancellationToken token)
        {
            for (var i = 0; i < patternsCollections.Count; i++)
            {
                var collection = patternsCollections[i];
                if (collection.PatternsKey is not { } key || collection.PatternsIncludes is null)
                {
                    continue;
                }

                graphDependency.Nodes.Add(key);
                foreach (var include in collection.PatternsIncludes.Includes)
                {
                    graphDependency.Nodes.Add(include);
                    graphDependency.Edges.Add(Tuple.Create(key, include));
                    if (patternsCollections.Any(c => c?.PatternsKey == include))
                    {
                        continue;
                    }

                    token.ThrowIfCancellationRequested();
                    var included = await GetPatternsAsync(include, domExtractorFramework?.Invoke(include)?.GetFrameworkInfoType(), token);
                    if (included != null)
                    {
                        patternsCollections.Add(included);
                    }
                }
            }

            // Each key is loaded once, so the walk ends; the cycle check is run once it has.
            if (graphDependency.HasCycle())
            {
                throw new UnsupportedPatternException("Pattern rules include each other.");
            }
        }
    }
}
