/*
 * Contract for loading pattern collections asynchronously by server configuration key and
 * framework type, and for resolving patterns that other patterns include.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Services.Contracts;
namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal interface IRulesManager
    {
        Task<PatternsCollection> GetPatternsAsync(
            ServerConfigurationPatternsKey keys,
            Type frameworkInfoType,
            CancellationToken token);

        /// <summary>
        /// Returns a bare Task. It takes the list of collections, a dependency graph of keys, and a
        /// function mapping each key to its DOM extractor framework.
        /// </summary>
        Task GetIncludedPatterns(
           IList<PatternsCollection> patternsCollections,
           GraphDependency<ServerConfigurationPatternsKey> graphDependency,
           Func<ServerConfigurationPatternsKey, IDOMExtractorFramework> domExtractorFramework, CancellationToken token);

    }
}
