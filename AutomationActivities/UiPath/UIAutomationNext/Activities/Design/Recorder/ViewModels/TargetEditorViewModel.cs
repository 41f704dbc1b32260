/*
 * View model for the target editor. It holds a required target view model, rejected if null, and a
 * settable Control reference to a selection control.
 */
using System;

using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Controls.Contracts;

using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element.Interfaces;


namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels
{
    internal class TargetEditorViewModel : BaseViewModel, ITargetEditorViewModel
    {
        public ISelectionControl Control { get; set; }

        public ITargetViewModel TargetViewModel { get; }

        public TargetEditorViewModel(ITargetViewModel targetViewModel)
        {
            TargetViewModel = targetViewModel ?? throw new ArgumentNullException(nameof(targetViewModel));
        }
    }
}
