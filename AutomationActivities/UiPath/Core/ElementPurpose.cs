namespace UiPath.Core
{
    /// <summary>
    /// What an element is picked for, so the selection offers the right elements; the values line
    /// up with the automation core's selection purposes.
    /// </summary>
    public enum ElementPurpose
    {
        Default,
        GetText,
        WindowOnly,
        SelectItem,
        ActiveX,
    }
}
