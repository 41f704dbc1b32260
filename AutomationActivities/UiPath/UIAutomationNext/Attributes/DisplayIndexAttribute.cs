namespace UiPath.UIAutomationNext.Attributes;

/// <summary>
/// The place of an enum member or a property in the lists that show it; lower comes first.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
internal sealed class DisplayIndexAttribute : Attribute
{
    public DisplayIndexAttribute(int index)
    {
        Index = index;
    }

    public int Index { get; }
}
