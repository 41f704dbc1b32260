/*
 * Element editor view model contract that also gives access to the target view model being edited.
 */
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element.Interfaces;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    internal interface ITargetEditorViewModel :
        IElementEditorControlViewModel
    {
        /// <summary>
        /// Get-only here, so code using this contract can read the target view model but cannot
        /// replace it.
        /// </summary>
        ITargetViewModel TargetViewModel { get; }
    }
}
