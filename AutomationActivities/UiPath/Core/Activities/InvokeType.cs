namespace UiPath.Core.Activities
{
    /// <summary>
    /// How a member of an ActiveX control is called: as a method, or to read or write a property.
    /// </summary>
    public enum InvokeType
    {
        Method,
        PropertyGet,
        PropertyPut,
    }
}
