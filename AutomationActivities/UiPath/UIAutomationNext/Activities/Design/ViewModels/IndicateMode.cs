namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// Default is the zero value. IBaseTargetPreviewViewModel.IndicateAsync takes this mode.
    /// </summary>
    internal enum IndicateMode
    {
        Default,
        Loose,
        Edit,
        // Indicates anew with the edit of the element's anchors open.
        EditAnchor
    }
}
