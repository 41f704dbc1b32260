/*
 * Ways to make a direct match: by index, by key or by source.
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum DirectMatchingType
    {
        ByIndex,
        ByKey,
        BySource
    }
}
