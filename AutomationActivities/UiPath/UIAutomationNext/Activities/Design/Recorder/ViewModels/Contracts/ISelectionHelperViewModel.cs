/*
 * Declares the selection helper's view model: commands for confirm, cancel, pause and validation,
 * state for native scraping and computer vision, and the bound target view model. Updates arrive
 * through SelectionUpdated and the Update methods, whose parameter types match the results of
 * EnsureNativeScrapingAsync and EnsureCVCacheAsync.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element.Interfaces;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    internal interface ISelectionHelperViewModel: IHelperControlViewModel, IHelpProvider, IChangeFrameworkControlViewModel
    {
        Command ConfirmCommand { get; }
        /// <summary>
        /// CancelCommand is a plain ICommand, while the other three commands use the shared Command
        /// type.
        /// </summary>
        ICommand CancelCommand { get; }
        Command PauseCommand { get; }
        Command ValidateSelectionCommand { get; }

        int PauseDuration { get; set; }
        bool IsRegionSelectionEnabled { get; }
        /// <summary>
        /// IsNativeScrapingEnabled is the only settable bool here. Computer vision changes through
        /// SetComputerVision or ToggleComputerVision instead.
        /// </summary>
        bool IsNativeScrapingEnabled { get; set; }
        bool IsComputerVisionEnabled { get; }
        bool IsSemanticSelection { get; }
        bool IsComputerVisionLoading { get; }

        ITargetViewModel TargetViewModel { get; set; }

        void SelectionUpdated(ISelectionContext selectionContext, ISelectionCustomData customData);
        void UpdateNativeScrapingResults(int results);
        void UpdateComputerVisionResults(ComputerVisionRefreshResponse results);
        void UpdateComputerVisionError(string error);
        void SetComputerVision(bool value);
        bool ToggleComputerVision();
        Task SelectionReloaded();
    }
}
