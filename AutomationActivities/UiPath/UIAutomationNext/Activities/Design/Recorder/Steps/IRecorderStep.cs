/*
 * Declares one recorded step as a bindable view model. It exposes display text, the target and
 * model item, and an action control, and runs a wait, confirm and cancel cycle through
 * WaitForActionAsync, ConfirmAction and CancelAction. It also offers saving, saving to the object
 * repository, and deleting, alongside a Deleted event.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps
{
    internal interface IRecorderStep : IBaseViewModel, INotifyPropertyChanged
    {
        event EventHandler Deleted;

        string DisplayName { get; }
        string OverlayMessage { get; }
        IElementInfo TargetInfo { get; }
        System.Activities.Presentation.Model.ModelItem ModelItem { get; }
        ISelectionControl ActionControl { get; }
        NChildInteractionMode InteractionMode { get; set; }
        bool DisableAction { get; set; }

        /// <summary>
        /// The InteractionMode property is an NChildInteractionMode, while this method takes an
        /// NInteractionMode, so the two are different types.
        /// </summary>
        void SetInteractionMode(NInteractionMode interactionMode);

        void Initialize();

        Task<bool> WaitForActionAsync(CancellationToken token);

        void ConfirmAction();

        void CancelAction();

        IActivityData GetActivityData();

        Task SaveAsync();
        Task SaveToObjectRepositoryAsync(CancellationToken token);

        Task DeleteAsync(CancellationToken token);

        void UpdateAutomationId(int index);
    }
}
