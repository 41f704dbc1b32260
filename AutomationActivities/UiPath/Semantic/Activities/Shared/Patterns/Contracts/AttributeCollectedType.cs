/*
 * Two ways an attribute can be collected: always or partially.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal enum AttributeCollectedType
    {
        AlwaysCollected,
        PartiallyCollected
    }
}
