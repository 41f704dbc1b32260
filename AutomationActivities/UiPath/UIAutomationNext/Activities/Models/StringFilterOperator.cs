/*
 * String filter operators, each tagged with a localized display-name key. They cover containment,
 * equality, prefix and suffix checks, emptiness tests, and negations of some of these.
 */
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Models;

public enum StringFilterOperator
{
    [LocalizedDisplayName("OperatorContainsDisplayName")]
    Contains,

    [LocalizedDisplayName("OperatorDoesNotContainDisplayName")]
    DoesNotContain,

    [LocalizedDisplayName("OperatorEqualsDisplayName")]
    Equals,

    [LocalizedDisplayName("OperatorDoesNotEqualDisplayName")]
    DoesNotEqual,

    /// <summary>
    /// StartsWith and EndsWith have no negated form, unlike the contains, equals and emptiness
    /// operators.
    /// </summary>
    [LocalizedDisplayName("OperatorStartsWithDisplayName")]
    StartsWith,

    [LocalizedDisplayName("OperatorEndsWithDisplayName")]
    EndsWith,

    [LocalizedDisplayName("OperatorIsEmptyDisplayName")]
    IsEmpty,

    [LocalizedDisplayName("OperatorIsNotEmptyDisplayName")]
    IsNotEmpty
}
