namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    /// <summary>
    /// The preview of the target that an activity checks after it ran.
    /// </summary>
    internal interface IVerifyExecutionViewModel : IBaseTargetPreviewViewModel
    {
    }
}
