/*
 * Describes how elements of a source schema map to elements of a target schema, with active and
 * disabled mapping lists and an origin tag. CreateDirectMatching pairs elements by index, by
 * case-insensitive key, or leaves targets empty. CreateEmptyMatching creates a matching with no
 * mappings. TryCreateDirectMatchingKeyBased pairs elements only when one side's identifiers all
 * appear on the other side. Replacing the source schema resets PrefetchCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Models;

internal class SchemaMatching
{
    private Schema _sourceSchema;

    public SchemaMatching()
    {
    }

    public SchemaMatchingElement[] Mappings { get; set; } = Array.Empty<SchemaMatchingElement>();
    public SchemaMatchingElement[] DisabledMappings { get; set; } = Array.Empty<SchemaMatchingElement>();
    public int PrefetchCount { get; set; } = 1;

    public Schema SourceSchema
    {
        get => _sourceSchema;
        // Assigning a different schema resets PrefetchCount to 1. Assigning an equal value leaves
        // PrefetchCount as it is.
        set
        {
            if (_sourceSchema == value)
                return;

            _sourceSchema = value;
            PrefetchCount = 1;
        }
    }

    public Schema TargetSchema { get; init; }
    public SchemaMatchingOrigin Origin { get; set; }

    public static SchemaMatching CreateDirectMatching(Schema source, Schema target, DirectMatchingType matchingType = DirectMatchingType.ByIndex)
    {
        ISchemaElement[] targetElements = target.GetElements().ToArray();
        // ByIndex pairs source i with target i and gives null past the end of the target; for
        // example, 3 sources against 2 targets leave the third unmapped. ByKey takes the first
        // target whose Key matches ignoring case. BySource always gives null.
        Func<ISchemaElement, int, ISchemaElement> matchingFunction = matchingType switch
        {
            DirectMatchingType.ByIndex => (_, index) => targetElements.ElementAtOrDefault(index),
            DirectMatchingType.ByKey => (sourceElement, _) => targetElements.FirstOrDefault(te => string.Equals(sourceElement.Key, te.Key, StringComparison.OrdinalIgnoreCase)),
            DirectMatchingType.BySource => (_, _) => null,
            _ => throw new ArgumentOutOfRangeException(nameof(matchingType), matchingType, null)
        };
        return new SchemaMatching
        {
            SourceSchema = source,
            TargetSchema = target,
            Mappings = targetElements.Length == 0 && matchingType != DirectMatchingType.BySource
                ? Array.Empty<SchemaMatchingElement>()
                : source.GetElements().Select(
                        (e, idx) => new SchemaMatchingElement
                        {
                            SourceElement = e,
                            TargetElement = matchingFunction(e, idx),
                            Score = 1.0
                        }).ToArray(),
            Origin = SchemaMatchingOrigin.Direct
        };
    }

    /// <summary>
    /// Creates an empty mapping object.
    /// </summary>
    public static SchemaMatching CreateEmptyMatching(Schema source, Schema target)
    {
        return new SchemaMatching
        {
            SourceSchema = source,
            TargetSchema = target
        };
    }

    /// <summary>
    /// Matches elements by identifier, ignoring case. If all source identifiers are found in the target, the source elements are matched,
    /// otherwise the target elements are matched if all target identifiers are found in the source.
    /// </summary>
    /// <returns>A <see cref="SchemaMatching"/> object or null if none of the sets are contained in another.</returns>
    public static SchemaMatching TryCreateDirectMatchingKeyBased(Schema source, Schema target)
    {
        ISchemaElement[] targetElements = target.GetElements().ToArray();
        ISchemaElement[] sourceElements = source.GetElements().ToArray();

        // try match target to source
        Dictionary<string, ISchemaElement> sourceDct = targetElements.ToDictionary(e => e.GetIdentifier().ToLowerInvariant(), e => e);
        // An empty source passes this check, which returns a matching with no mappings.
        bool targetInSource = sourceElements.All(e => sourceDct.ContainsKey(e.GetIdentifier().ToLowerInvariant()));
        if (targetInSource)
        {
            return new SchemaMatching
            {
                SourceSchema = source,
                TargetSchema = target,
                Mappings = sourceElements.Select(se => new SchemaMatchingElement { SourceElement = se, TargetElement = sourceDct[se.GetIdentifier().ToLowerInvariant()] }).ToArray(),
                Origin = SchemaMatchingOrigin.Direct
            };
        }

        // try match source to target
        Dictionary<string, ISchemaElement> targetDct = sourceElements.ToDictionary(e => e.GetIdentifier().ToLowerInvariant(), e => e);
        bool sourceInTarget = targetElements.All(e => targetDct.ContainsKey(e.GetIdentifier().ToLowerInvariant()));
        if (sourceInTarget)
        {
            return new SchemaMatching
            {
                SourceSchema = source,
                TargetSchema = target,
                Mappings = targetElements.Select(te => new SchemaMatchingElement { SourceElement = targetDct[te.GetIdentifier().ToLowerInvariant()], TargetElement = te }).ToArray(),
                Origin = SchemaMatchingOrigin.Direct
            };
        }

        return null;
    }
}
