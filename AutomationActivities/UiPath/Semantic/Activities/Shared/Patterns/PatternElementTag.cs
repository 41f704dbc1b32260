/*
 * Immutable tag of a pattern or DOM node holding an uppercased name, a numeric id for bit flags
 * and the tag kind; record equality compares all three.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal record PatternElementTag
    {
        public PatternElementTag(
            int id,
            string name,
            PatternElementTagType type)
        {
            Name = name.ToUpperInvariant();
            Id = id;
            Type = type;
        }

        public string Name { get; }

        public int Id { get; }

        public PatternElementTagType Type { get; }
    }
}
