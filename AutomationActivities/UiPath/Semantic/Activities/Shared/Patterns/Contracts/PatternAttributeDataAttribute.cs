/*
 * Custom attribute recording an attribute name and an AttributeCollectedType on whatever it
 * decorates; both values are read-only and set once in the constructor.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts;

internal class PatternAttributeDataAttribute : Attribute
{
    public string AttributeName { get; }
    public AttributeCollectedType AttributeCollectedTypeRelevance { get; }

    /// <summary>
    /// Leaving out the second argument gives AlwaysCollected.
    /// </summary>
    public PatternAttributeDataAttribute(string attributeName, AttributeCollectedType attributeCollectedTypeRelevance = AttributeCollectedType.AlwaysCollected)
    {
        AttributeName = attributeName;
        AttributeCollectedTypeRelevance = attributeCollectedTypeRelevance;
    }
}
