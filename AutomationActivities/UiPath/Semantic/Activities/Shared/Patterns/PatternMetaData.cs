/*
 * Names and describes a pattern in a two-field record.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Actions;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal record PatternMetaData(string Name,string Description);
}
