using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Contracts;

/// <summary>
/// The view model of the details of an object that the recorder captured.
/// </summary>
internal interface IObjectDetailsViewModel : IBaseViewModel
{
}
