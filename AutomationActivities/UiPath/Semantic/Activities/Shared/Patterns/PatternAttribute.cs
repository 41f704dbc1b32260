using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns;

/// <summary>
/// One attribute condition: CompareType selects how the element's value for Name is compared with
/// Value.
/// </summary>
internal record PatternAttribute(
    string Name, 
    string Value,
    IAttributeComparer.Condition CompareType,
    IAttributeComparer.Type Type);

///  <property name="Name">Name of the attribute to match pattern.</property>
///  <property name="Value">Value that is used to match by an attribute.</property>
///  <property name="CompareType">Value defines how the values will be compared. <see cref="IAttributeComparer.Condition"/>></property>
