/*
 * Pairs an element id with the date-time kind and component it holds.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Shared.Patterns.Actions;

internal record PatternDateTimeInfo(
    string ElementId,
    DateTimeType DateTimeType,
    DateTimeComponentType DateTimeComponentType);
