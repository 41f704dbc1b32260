namespace UiPath.UIAutomationNext.PropertySettings
{
    /// <summary>
    /// The section of the project settings that a computer vision setting is kept in.
    /// </summary>
    internal enum CvProjectSection
    {
        CvScope,
        ImageBasedSelector,
        AdvancedImageSelector
    }
}
