/*
 * Declares the application card view model contract. It exposes object repository drop handling
 * and library objects, lets callers indicate and update a target, and refreshes the related menu
 * items and sync controls.
 */
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    internal interface IApplicationCardViewModel
    {
        IObjectRepositoryDropService ObjectRepositoryDropService { get; }
        LibraryObjectContainerViewModel LibraryObjectContainerViewModel { get; }
        Task<IApplicationDescriptorElement> IndicateTarget();
        void OnTargetUpdated();
        /// <summary>
        /// skipReuse defaults to false. The bool reports the outcome of indicating and updating
        /// together, unlike IndicateTarget, which returns the element itself.
        /// </summary>
        Task<bool> IndicateAndUpdateTarget(bool skipReuse = false);
        void ResetMenuItems();
        void SendObjectRepositoryTelemetry();
        void RefreshSyncObjectsControl();
    }
}
