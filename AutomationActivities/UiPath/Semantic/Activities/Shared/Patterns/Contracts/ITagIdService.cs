/*
 * Contract issuing tags for pattern names, with an attribute namespace, and for DOM names. It
 * clears each side separately and compares tags.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal interface ITagIdService
    {
        PatternElementTag GetTagForPattern(string name, string attributeNamespace);

        PatternElementTag GetTagForDom(string name);

        void ClearPatterns();

        void ClearDom();

        bool AreEqual(PatternElementTag first, PatternElementTag second);

        bool IsAvailable();
    }
}
