/*
 * Extends the base target preview view model with a settable library object container, a read-only
 * WasOffline flag, and calls to add or remove a verification.
 */
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IPortableTargetPreviewViewModel : IBaseTargetPreviewViewModel
    {
        LibraryObjectContainerViewModel ObjectContainerViewModel { get; set; }

        bool WasOffline { get; }

        void AddVerification();

        void RemoveVerification();
    }
}
