namespace UiPath.Core.Activities
{
    /// <summary>
    /// How the classic browser activities talk to the browser.
    /// </summary>
    public enum CommMethod
    {
        UiaExtension,
        Extension,
    }
}
