using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Extensions;

internal static class SchemaMatchingExtensions
{
    /// <summary>
    /// The order of checks matters: the rules at the top apply whatever the origin, because the
    /// origin filter comes only after the unstructured-source branch.
    /// </summary>
    public static bool RequiresUserConfirmation(this SchemaMatching schemaMatching, double minScore)
    {
        // If no mappings, always validate
        if (schemaMatching.Mappings.Length == 0)
        {
            return true;
        }

        // If all mappings are null or empty, always validate
        if (schemaMatching.Mappings.All(m => m.SourceElement.Value.IsNullOrWhiteSpace()))
        {
            return true;
        }

        // If SourceSchema extracted by Universal Extractor and TargetSchema is unstructured, always validate
        var isUniversalExtractorDetected = schemaMatching.SourceSchema.DetectionTypeData.DetectionType.IsUniversalExtractor();
        if (isUniversalExtractorDetected && schemaMatching.TargetSchema.IsUnstructured())
        {
            return true;
        }

        // If SourceSchema extracted by Universal Extractor and SchemaMatching isn't a cached one, always validate
        if (isUniversalExtractorDetected && schemaMatching.Origin != SchemaMatchingOrigin.Cached)
        {
            return true;
        }

        // If SourceSchema is unstructured 
        ISchemaElement[] sourceElements, targetElements;
        // An unstructured source is judged only on element presence and blank values; scores,
        // origin and date ambiguity are never consulted for it.
        if (schemaMatching.SourceSchema.IsUnstructured())
        {
            // If no source elements or no target elements or have any element with no value, don't skip validation
            sourceElements = schemaMatching.SourceSchema.GetElements().ToArray();
            targetElements = schemaMatching.TargetSchema.GetElements().ToArray();
            return sourceElements.Length == 0 || sourceElements.Any(e => string.IsNullOrWhiteSpace(e.Value)) || targetElements.Length == 0;
        }

        // If SchemaMatching isn't from the server or cached, skip validation
        if (schemaMatching.Origin != SchemaMatchingOrigin.Server && schemaMatching.Origin != SchemaMatchingOrigin.Cached)
        {
            return false;
        }

        // If any mapping has lower score, don't skip validation
        if (schemaMatching.Mappings.Any(m => m.Score < minScore))
        {
            return true;
        }

        // If any source element has ambiguous date format, don't skip validation
        if (HasAnyAmbiguousSourceDateFormat(schemaMatching))
        {
            return true;
        }

        // If neither all source elements nor all target elements have been mapped, don't skip validation
        // Otherwise, skip validation
        return !schemaMatching.SourceSchema.GetElements().All(se => schemaMatching.Mappings.Any(m => m.SourceIdentifier.Equals(se.GetIdentifier(), StringComparison.OrdinalIgnoreCase)))
            && !schemaMatching.TargetSchema.GetElements().All(te => schemaMatching.Mappings.Any(m => m.TargetIdentifier.Equals(te.GetIdentifier(), StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>
    /// Does nothing when the source schema is null or has no elements. The cache pass must run
    /// first, because it can set a source element's format that the loop below then copies onto the
    /// mapping.
    /// </summary>
    public static void FillDateFormats(this SchemaMatching schemaMatching)
    {
        if (schemaMatching.SourceSchema?.GetElements()?.ToArray() is not { Length: > 0 } sourceElements)
        {
            return;
        }

        // First, try to compute source element date formats from cache
        schemaMatching.FillDateFormatsFromCache();

        // Then, take into consideration model prediction and assign it to the corresponding mappings
        schemaMatching.Mappings.ForEach(mapping =>
        {
            if (sourceElements.GetElementByIdentifier(mapping.SourceIdentifier) is not { } sourceElement)
            {
                return;
            }

            // Prefer model prediction
            if (sourceElement.DateFormat is not null)
            {
                mapping.SourceElement.DateFormat = sourceElement.DateFormat;
                return;
            }
        });
    }

    /// <summary>
    /// The format flows from the mapping to the source element, not the reverse. Disabled mappings
    /// are searched too, because allowDisabled defaults to true.
    /// </summary>
    public static void FillDateFormatsFromCache(this SchemaMatching schemaMatching)
    {
        if (schemaMatching.SourceSchema is not { } sourceSchema)
        {
            return;
        }

        sourceSchema.GetElements().ToArray().ForEach(sourceElement =>
        {
            if (sourceElement is null)
            {
                return;
            }

            // If the element already has a date format its value can be parsed with, keep it
            if (sourceElement.DateFormat is not null && sourceElement.TryGetValueAsDatetime(null, out _))
            {
                return;
            }

            // If no possible formats, skip
            if (sourceElement.PossibleDateFormats.IsNullOrEmpty())
            {
                return;
            }

            if (schemaMatching.GetMappingBySourceElement(sourceElement) is not { } mapping)
            {
                return;
            }

            // If the mapping's date format is among the possible formats, use it
            if (sourceElement.PossibleDateFormats.Any(d => DateTimeHelper.AreEqualDateFormats(d, mapping.SourceElement.DateFormat)))
            {
                // The source element gets the compressed form, while the mapping keeps its own
                // string until FillDateFormats copies it back.
                sourceElement.DateFormat = DateTimeHelper.CompressFormat(mapping.SourceElement.DateFormat);
                return;
            }

            // Otherwise, reset the date format
            mapping.SourceElement.DateFormat = null;
        });
    }

    /// <summary>
    /// Active mappings are searched before disabled ones. With allowDisabled false, a match only
    /// among disabled mappings returns null. Identifiers compare ordinally and case-sensitively.
    /// </summary>
    public static SchemaMatchingElement GetMappingBySourceElement(this SchemaMatching schemaMatching, ISchemaElement sourceElement, bool allowDisabled = true)
    {
        var sourceIdentifier = sourceElement.GetIdentifier();
        return schemaMatching.Mappings.FirstOrDefault(m => m.SourceIdentifier == sourceIdentifier) is { } schemaMatchingElement
            ? schemaMatchingElement
            : !allowDisabled
                ? null
                : schemaMatching.DisabledMappings.FirstOrDefault(m => m.SourceIdentifier == sourceIdentifier);
    }

    public static SchemaMatchingElement GetMappingByTargetElement(this SchemaMatching schemaMatching, ISchemaElement targetElement, bool allowDisabled = true)
    {
        // This matches on the target element itself, not on its identifier.
        return schemaMatching.Mappings.FirstOrDefault(m => m.TargetElement == targetElement) is { } schemaMatchingElement
            ? schemaMatchingElement
            : !allowDisabled
                ? null
                : schemaMatching.DisabledMappings.FirstOrDefault(m => m.TargetElement == targetElement);
    }

    /// <summary>
    /// Lazy: nothing runs until enumerated, and SourceSchema must be non-null by then. Plain
    /// elements form one row first, then each table row follows in order.
    /// </summary>
    public static IEnumerable<SchemaMatchingElement[]> ParseSourceSchemaByRow(this SchemaMatching schemaMatching)
    {
        var schema = schemaMatching.SourceSchema;

        // Skipping empty plain elements avoids yielding an empty first row.
        if (schema.PlainElements.Any())
        {
            yield return GetSchemaMatchingElementsWithValues(schema.PlainElements, schemaMatching.Mappings);
        }

        foreach (var table in schema.Tables)
        {
            foreach (var row in table.GetRows())
            {
                yield return GetSchemaMatchingElementsWithValues(row, schemaMatching.Mappings);
            }
        }
    }

    /// <summary>
    /// With no mappings, every row element becomes an unmapped entry. Otherwise the result follows
    /// mapping order and drops row elements that have no mapping.
    /// </summary>
    private static SchemaMatchingElement[] GetSchemaMatchingElementsWithValues(ISchemaElement[] sourceElements, SchemaMatchingElement[] matchingElements)
    {
        return matchingElements.IsNullOrEmpty()
            ? sourceElements.Select(e => new SchemaMatchingElement { SourceElement = e }).ToArray()
            : matchingElements.Where(m => sourceElements.GetElementByIdentifier(m.SourceElement.GetIdentifier()) is not null)
                .Select(m =>
                {
                    // Use the element from the given row, which holds the actual values, instead of the mapped one
                    var sourceElement = sourceElements.GetElementByIdentifier(m.SourceElement.GetIdentifier()).Clone(transformation: m.SourceElement.Transformation);
                    // The mapping's date formats are copied so row values parse the same way as
                    // the mapped element.
                    sourceElement.DateFormat = m.SourceElement.DateFormat;
                    sourceElement.PossibleDateFormats = m.SourceElement.PossibleDateFormats;
                    return new SchemaMatchingElement
                    {
                        SourceElement = sourceElement,
                        TargetElement = m.TargetElement,
                        Score = m.Score
                    };
                }).ToArray();
    }

    /// <summary>
    /// A mapping counts as ambiguous only when no format is chosen and more than one format is
    /// possible.
    /// </summary>
    private static bool HasAnyAmbiguousSourceDateFormat(SchemaMatching schemaMatching)
    {
        return schemaMatching.Mappings.Any(m =>
        {
            if (!m.SourceElement.DateFormat.IsNullOrEmpty())
            {
                return false;
            }

            if (m.SourceElement.PossibleDateFormats is not { Length: > 1 })
            {
                return false;
            }

            // Table elements are not checked against a single value and always count as ambiguous.
            if (m.SourceElement.IsPartOfTable())
            {
                return true;
            }

            // The value is compared with its ordinal indicator removed when one is found, and
            // otherwise as is.
            var value = DateTimeHelper.TryExcludeOrdinalIndicator(m.SourceElement.Value, out var excludedOrdinalIndicator)
                ? excludedOrdinalIndicator
                : m.SourceElement.Value;
            if (!DateTimeHelper.AreEqualDateTimeFormatsForValue(value, m.SourceElement.PossibleDateFormats))
            {
                return true;
            }

            return false;
        });
    }
}
