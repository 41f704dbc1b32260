/*
 * Classifies a matching group, finds its on-screen rectangle and sorts groups for execution.
 * OrderByTargetPriority uses GetExecutionPriority, and for unprioritized groups GetBounds, so how
 * bounds are resolved shapes the final order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Extensions;

internal static class SchemaMatchingGroupExtensions
{
    public static bool IsTable(this SchemaMatchingGroup schemaMatchingGroup)
    {
        // A null group reports false rather than throwing.
        return schemaMatchingGroup?.Type is SchemaMatchingGroupType.Table;
    }

    public static bool IsDateTime(this SchemaMatchingGroup schemaMatchingGroup)
    {
        return schemaMatchingGroup?.Type is SchemaMatchingGroupType.DateTime;
    }

    public static Rectangle GetBounds(this SchemaMatchingGroup schemaMatchingGroup)
    {
        // If no elements found, just return empty rect
        if (!schemaMatchingGroup.Elements.Any())
        {
            return Rectangle.Empty;
        }

        // Handle elements that uses GROUP ref for positioning
        if (schemaMatchingGroup.IsDateTime())
        {
            // For date-time groups, an element whose raw target is a DOM node flagged as group
            // reference supplies the bounds for the whole group, ahead of the first-element
            // fallback.
            if (schemaMatchingGroup.Elements
                    .FirstOrDefault(e => e.TargetElement.TryGetRawUiNodeElement(out var targetElement) && targetElement is DOMRawUiNodeElement { IsGroupRefElement: true }) is { } refElement)
            {
                return refElement.TargetElement.Bounds;
            }
        }

        // If not contains any of the above, return the area from the first mapped element
        foreach (var element in schemaMatchingGroup.Elements)
        {
            // Elements without a raw UI node are skipped; the first one that has a node decides
            // the area.
            if (element.TargetElement.TryGetRawUiNodeElement(out var rawUiNodeElement))
            {
                return rawUiNodeElement.Area;
            }
        }

        return Rectangle.Empty;
    }

    public static IEnumerable<SchemaMatchingGroup> OrderByTargetPriority(this IEnumerable<SchemaMatchingGroup> groups)
    {
        var groupsArray = groups?.ToArray();
        if (groupsArray is not { Length: > 0 })
        {
            // Null or empty input is returned unchanged, so null stays null.
            return groupsArray;
        }

        // order by priority (only the one with value > 0), then by position (top-left)
        var groupsToReturn = groupsArray
            .Where(e => e.GetExecutionPriority() > 0)
            .OrderByDescending(e => e.GetExecutionPriority())
            .ToList();
        // Groups with priority zero or below come after all positive ones and are sorted by row
        // position of their bounds; for example, priorities 3, 0, 5 give 5, 3, then 0.
        groupsToReturn.AddRange(groupsArray
            .Where(e => e.GetExecutionPriority() <= 0)
            .OrderByRow(e => e.GetBounds()));
        return groupsToReturn;
    }

    public static int GetExecutionPriority(this SchemaMatchingGroup schemaMatchingGroup)
    {
        // A null group or element list yields 0.
        return schemaMatchingGroup?.Elements?.MaxOrDefault(e => e.TargetElement.ReadingOrder) ?? 0;
    }
}
