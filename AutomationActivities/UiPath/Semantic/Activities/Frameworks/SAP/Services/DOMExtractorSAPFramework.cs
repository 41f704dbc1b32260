/*
 * Routes SAP DOM extraction to one of three per-system extractors (Fiori, WebGui, SuccessFactors),
 * chosen by each cached element's FrameworkVariant. Element updates and table extraction each
 * fetch the SAP configuration from the server and group the cached elements that have a node by
 * variant. A group is handed to an extractor only when both an extractor and a MatchData entry
 * exist for that variant. The configuration object is written onto the extractor just before each
 * call, so the extractor reads it during that call. The class also reports which server pattern
 * keys a cache needs, and reads the disabled state of fields through one batched driver query.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Frameworks.SAP.Contracts;
using UiPath.Semantic.Activities.Frameworks.SAP.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Logger;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Services
{
    [FrameworkProperties(Features = DOMExtractorFrameworkFeatures.ExtractControls |
                                    DOMExtractorFrameworkFeatures.ExtractTables |
                                    DOMExtractorFrameworkFeatures.DisableAIBasedAnchors |
                                    DOMExtractorFrameworkFeatures.FieldValidation)]
    internal class DOMExtractorSAPFramework : UiPath.Semantic.Activities.Services.Contracts.IDOMExtractorFramework, IDOMElementValidation, IDOMExtractorCustomPatternKeysProvider
    {
        private readonly IDriverService _driverService;
        private readonly IServerConfigurationService _serverConfigurationService;
        /// <summary>
        /// Extractors are keyed by the integer value of SapSystem, so a FrameworkVariant from the
        /// cache can be looked up directly; variants with no entry here are skipped.
        /// </summary>
        private readonly Dictionary<int, ISAPExtractor> _extractors = new ();

        public DOMExtractorSAPFramework(IDriverService driverService, IServerConfigurationService serverConfigurationService, ITaggedLoggerFactory loggerFactory)
        {
            _driverService = driverService;
            _serverConfigurationService = serverConfigurationService;
#pragma warning disable CS0618
            _extractors[(int)SapSystem.Fiori] = new SAPFioriExtractor(driverService, loggerFactory);
            _extractors[(int)SapSystem.WebGui] = new SAPWebGuiExtractor(driverService, loggerFactory);
            _extractors[(int)SapSystem.SuccessFactors] = new SAPSuccessFactorsExtractor(driverService, loggerFactory);
#pragma warning restore CS0618
        }

        public async Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token)
        {
            // A null configuration from the server means no SAP-specific typing is applied and the
            // cache elements are left untouched.
            var config = await GetConfigurationFromServerAsync(token);
            if (config == null)
                return;

            var elementsByProfile =
                (from data in cache.Elements
                    where data.Node != null
                    group data by data.FrameworkVariant).ToDictionary(group => group.Key, group => group);

            // Elements whose variant is still Unknown are collected separately, so that every
            // matched extractor also gets a chance to type them.
            var elementsWithNoFrameworkVariant =
                (from data in cache.Elements
                    where data.Node != null
                    where data.FrameworkVariant == (int)SapSystem.Unknown
                    select data).ToList();

            foreach (var elKvp in elementsByProfile)
            {
                if (!_extractors.TryGetValue(elKvp.Key, out var extractor))
                    continue;

                // Only the first MatchData entry for the variant is used; a missing MatchData list
                // or a missing entry skips the whole group.
                var matchData = config.MatchData?.FirstOrDefault(data => (int)data.Variant == elKvp.Key);
                if (matchData == null)
                    continue;

                extractor.Configuration = config;

                // Unknown-variant elements are appended to each group, so with two matched
                // variants the same unknown element is processed twice, once by each extractor, in
                // dictionary enumeration order.
                var elements = elKvp.Value.Concat(elementsWithNoFrameworkVariant).ToArray();
                await extractor.UpdateElementsAsync(cache, elements, matchData, options, token);
            }
        }

        public async Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token)
        {
            var config = await GetConfigurationFromServerAsync(token);
            if (config == null)
                return;

            // Unlike element updates, table extraction passes only the group's own elements;
            // Unknown-variant elements are not added.
            var elementsByProfile =
                (from data in cache.Elements
                    where data.Node != null
                    group data by data.FrameworkVariant)
                .ToDictionary(group => group.Key, group => group.ToArray());

            foreach (var elKvp in elementsByProfile)
            {
                if (!_extractors.TryGetValue(elKvp.Key, out var extractor))
                    continue;

                var matchData = config.MatchData?.FirstOrDefault(data => (int)data.Variant == elKvp.Key);
                if (matchData == null)
                    continue;

                extractor.Configuration = config;
                await extractor.ExtractTablesAsync(cache, elKvp.Value, isSource, matchData, token);
            }
        }

        /// <summary>
        /// This is an iterator method, so the cache is scanned only when the result is enumerated;
        /// it yields the SuccessFactors key at most once and nothing otherwise.
        /// </summary>
        public IEnumerable<ServerConfigurationPatternsKey> GetPatternKeys(DOMCache cache)
        {
            if (cache.Elements.Any(e => e.FrameworkVariant == (int)SapSystem.SuccessFactors))
            {
                yield return ServerConfigurationPatternsKey.SapSuccessFactorsPatterns;
            }
        }

        private Task<SapConfiguration> GetConfigurationFromServerAsync(CancellationToken token)
        {
            return _serverConfigurationService.GetAsync<SapConfiguration>(ServerConfigurationKey.SAPConfig, token);
        }

        /// <summary>
        /// The disabled state of all nodes is fetched in a single driver call, and one state is
        /// produced per input element, in input order.
        /// </summary>
        public async Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, CancellationToken cancellationToken)
        {
            var nodes = elements.Select(e => e.Node);
            var disabled = await _driverService.GetAttributeAsync<bool>(nodes, UiNodeAttribute.Disabled);
            var result = new List<FieldState>();
            foreach (var node in nodes)
            {
                // A node counts as Disabled only if the driver returned the attribute and it is
                // true; for nodes A, B and C with results {A: true, B: false}, the states are
                // Disabled, Ok, Ok.
                var state = disabled.TryGetValue(node, out var isDisabled) && isDisabled ? FieldState.Disabled : FieldState.Ok;
                result.Add(state);
            }

            return result;
        }
    }
}
