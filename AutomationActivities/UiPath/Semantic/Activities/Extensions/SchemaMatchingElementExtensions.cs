/*
 * Lookup and ordering helpers over sequences of matching elements. Each lookup returns the first
 * element whose identifier is exactly equal, or null when nothing matches or the sequence is null.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Extensions;

internal static class SchemaMatchingElementExtensions
{
    public static SchemaMatchingElement GetElementByTargetIdentifier(this IEnumerable<SchemaMatchingElement> elements, string identifier) => elements?.FirstOrDefault(e => e.TargetIdentifier == identifier);
    public static SchemaMatchingElement GetElementBySourceIdentifier(this IEnumerable<SchemaMatchingElement> elements, string identifier) => elements?.FirstOrDefault(e => e.SourceIdentifier == identifier);
    /// <summary>
    /// The ordering comes from OrderByPriority, keyed on each element's target side.
    /// </summary>
    public static IEnumerable<SchemaMatchingElement> OrderByTargetPriority(this IEnumerable<SchemaMatchingElement> elements) => elements.OrderByPriority(e => e.TargetElement);
}
