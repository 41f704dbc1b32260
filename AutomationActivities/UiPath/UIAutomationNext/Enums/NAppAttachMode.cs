namespace UiPath.UIAutomationNext.Enums
{
    public enum NAppAttachMode
    {
        /// <summary>
        /// SingleWindow is 0, the attach mode when none is set.
        /// </summary>
        SingleWindow,
        AllWindows,
        Modern,
        Desktop,
        Browser,
        AttachRunning,
        AttachToExisting,
        FileAndCommandLine,
        OpenOrAttachToBrowser,
        Annotation,
        Properties,
    }
}
