namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// How the browser is driven; the values are those of the matching NBrowserFlags.
    /// </summary>
    internal enum BrowserCommunicationMethod
    {
    }
}
