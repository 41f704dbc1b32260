/*
 * Factory contract that supplies object-repository container view models for target previews,
 * either for a target activity or for extract-data previews.
 */
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IPortableObjectRepositoryFactory
    {
        LibraryObjectContainerViewModel GetTargetObjectRepositoryViewModel(TargetActivityViewModel targetActivityViewModel, BaseTargetPreviewViewModel targetPreviewViewModel);
        /// <summary>
        /// Unlike the target variant, this takes only the preview view model and no activity view
        /// model.
        /// </summary>
        LibraryObjectContainerViewModel GetExtractDataObjectContainerViewModel(BaseTargetPreviewViewModel targetPreviewViewModel);
    }
}
