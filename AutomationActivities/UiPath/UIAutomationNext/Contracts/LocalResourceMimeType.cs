namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Content types of the files the activities hand out as local resources.
    /// </summary>
    public static class LocalResourceMimeType
    {
        public const string PNG = "image/png";
    }
}
