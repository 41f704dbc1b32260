namespace UiPath.UIAutomationNext.API.Enums
{
    /// <summary>
    /// How the copied fields were mapped on the fields of the paste target.
    /// </summary>
    public enum PasteOperationMapperBehavior
    {
        Default
    }
}
