namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// One attribute of an element as the driver reads it: its name and its value.
/// </summary>
internal class AttributeData
{
    public AttributeData(string attribute, object value)
    {
        Attribute = attribute;
        Value = value;
    }

    public string Attribute { get; }

    public object Value { get; }
}
