/*
 * Fetches attributes asynchronously in one of two ways: per tag under a root node and session, or
 * for the node arrays given under string keys.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Patterns.Contracts;

internal interface IAttributesProvider
{
    Task<AttributesResult> GetAttributesByTags(IDictionary<string, string[]> attributesPerTag, string sessionId, IUiNodeX rootNode);

    Task<IEnumerable<AttributesForNodeResult>> GetAttributesByNodes(IDictionary<string, IUiNodeX[]> attributesPerNode);
}
