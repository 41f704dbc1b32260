namespace UiPath.UIAutomationNext.Attributes;

/// <summary>
/// Marks a designer property that the panel shows but that no activity property stands behind.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
internal sealed class NotMappedPropertyAttribute : Attribute
{
}
