namespace UiPath.Semantic.Activities.Shared.Patterns;

/// <summary>
/// How a complex pattern value combines its values; parsed by name from the pattern.
/// </summary>
internal enum ComplexValueTransformation
{
    Join,
    Difference,
}
