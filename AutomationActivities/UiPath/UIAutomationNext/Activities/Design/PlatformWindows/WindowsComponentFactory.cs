/*
 * Supplies view models to the portable design layer for the Windows platform through the
 * IPortableComponentFactory contract, with the target preview built as a WindowsTargetViewModel.
 */
using System;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWindows
{
    class WindowsComponentFactory : IPortableComponentFactory
    {
        /// <summary>
        /// Each call constructs a new instance, so two callers never receive the same preview
        /// object from this factory.
        /// </summary>
        public BaseTargetPreviewViewModel CreateTargetPreview()
        {
            return new WindowsTargetViewModel();
        }

        public IPortableExtractDataViewModel CreateExtractData()
        {
            throw new NotImplementedException();
        }

		public IPortableVerifyExecutionViewModel CreateVerifyExecutionViewModel()
        {
            throw new NotImplementedException();
        }

        public IMessageBoxViewModel CreateMessageBoxViewModel()
        {
            throw new NotImplementedException();
        }

        public IToastViewModel CreateToastViewModel()
        {
            throw new NotImplementedException();
        }

        public INotificationViewModel CreateNotificationViewModel()
        {
            throw new NotImplementedException();
        }

        public IWindowAsyncService CreateWindowAsyncService()
        {
            throw new NotImplementedException();
        }

        public SelectItemViewModel CreateSelectItemViewModel()
        {
            throw new NotImplementedException();
        }

        public BaseGetAttributeViewModel CreateGetAttributeViewModel()
        {
            throw new NotImplementedException();
        }
    }
}
