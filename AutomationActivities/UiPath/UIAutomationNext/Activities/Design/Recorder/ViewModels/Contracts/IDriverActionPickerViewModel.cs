/*
 * Extends the shared action-picker view model with a Clicked event that carries
 * ActionPickerEventArgs to subscribers.
 */
using System;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    internal interface IDriverActionPickerViewModel : IActionPickerControlViewModel, IBaseViewModel
    {
        event EventHandler<ActionPickerEventArgs> Clicked;
    }
}
