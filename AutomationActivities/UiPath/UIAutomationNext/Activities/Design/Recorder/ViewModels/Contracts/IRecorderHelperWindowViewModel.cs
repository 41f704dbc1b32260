/*
 * Declares the recorder helper window's view model: title, the IWindow instance, mode flags and an
 * interaction-mode manager. It also has a StepAdded event and handlers for key and closing events,
 * and it inherits strategy switching from IChangeFrameworkControlViewModel.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    internal interface IRecorderHelperWindowViewModel : IChangeFrameworkControlViewModel, IBaseViewModel
    {
        event EventHandler StepAdded;

        string WindowTitle { get; }
        IWindow Window { get; set; }
        bool SaveChanges { get; }
        bool ExpertMode { get; set; }
        bool ObjectRepositoryMode { get; set; }
        InteractionModeManager InteractionModeManager { get; }

        Task AutoStartAsync();
        void OnPreviewKeyDown(object sender, KeyEventArgs e);
        void OnPreviewKeyUp(object sender, KeyEventArgs e);
        void OnClosing(object sender, CancelEventArgs e);
    }
}
