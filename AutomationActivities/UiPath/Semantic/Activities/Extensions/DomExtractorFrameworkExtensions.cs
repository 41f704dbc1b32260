/*
 * Reads a framework's FrameworkPropertiesAttribute by reflection and derives its features, info
 * type and pattern keys from it. The attribute is looked up once per concrete framework type and
 * cached in a shared concurrent dictionary, including null when the type has none. Frameworks
 * implementing IDOMExtractorCustomPatternKeysProvider build their pattern keys from the DOM cache
 * instead of from the attribute.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class DomExtractorFrameworkExtensions
    {
        private static readonly ConcurrentDictionary<Type, FrameworkPropertiesAttribute> s_cache = new ConcurrentDictionary<Type, FrameworkPropertiesAttribute>();

        /// <summary>
        /// A framework without the attribute reports None.
        /// </summary>
        public static DOMExtractorFrameworkFeatures GetFeatures(this IDOMExtractorFramework framework)
        {
            return framework.GetProperties()?.Features ?? DOMExtractorFrameworkFeatures.None;
        }

        /// <summary>
        /// The element that stands for a computer vision match around the center. None of the
        /// frameworks puts another element of its own in the place of the one found, so the
        /// candidate stays.
        /// </summary>
        public static WebElementData GetElementToRepresentCVMatch(this IDOMExtractorFramework framework, DOMCache cache, WebElementData candidate, Point center) => candidate;

        /// <summary>
        /// Null when the framework type has no attribute.
        /// </summary>
        public static Type GetFrameworkInfoType(this IDOMExtractorFramework framework)
        {
            return framework.GetProperties()?.FrameworkInfoType;
        }

        public static IEnumerable<ServerConfigurationPatternsKey> GetFrameworkPatternKeys(
            this IDOMExtractorFramework framework,
            DOMCache cache)
        {
            return framework is IDOMExtractorCustomPatternKeysProvider custom
                ? custom.GetPatternKeys(cache)
                : framework.GetFrameworkPatternKeys();
        }

        /// <summary>
        /// Being an iterator, it runs lazily, so the GenericPatterns exception surfaces only when
        /// the sequence is enumerated. It yields nothing for a missing attribute or None, and
        /// otherwise exactly one key.
        /// </summary>
        private static IEnumerable<ServerConfigurationPatternsKey> GetFrameworkPatternKeys(this IDOMExtractorFramework framework)
        {
            var attr = framework.GetProperties();
            if (attr is null)
            {
                yield break;
            }

            if (attr.PatternKey == ServerConfigurationPatternsKey.GenericPatterns)
            {
                throw new InvalidOperationException(
                    $"{framework.GetType()} uses {ServerConfigurationPatternsKey.GenericPatterns} as pattern key which is not allowed. " +
                        $"Include it as pattern resource.");
            }

            if (attr.PatternKey != ServerConfigurationPatternsKey.None)
            {
                yield return attr.PatternKey;
            }
        }

        private static FrameworkPropertiesAttribute GetProperties(this IDOMExtractorFramework framework)
        {
            // Keyed by the runtime type, so each concrete framework class is read once and has its
            // own entry.
            return s_cache.GetOrAdd(framework.GetType(), type => type.GetCustomAttribute<FrameworkPropertiesAttribute>());
        }
    }
}
