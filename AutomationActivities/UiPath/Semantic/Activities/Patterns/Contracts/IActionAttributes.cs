/*
 * Supplies the pattern value attributes of an action as an enumerable.
 */
using UiPath.Semantic.Activities.Shared.Patterns;
using UiPath.Semantic.Activities.Shared.Patterns.Actions;

namespace UiPath.Semantic.Activities.Patterns.Contracts;

internal interface IActionAttributes
{
    IEnumerable<PatternValueAttribute> GetAttributes();
}
