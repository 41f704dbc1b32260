/*
 * Supplies component view models for the desktop platform through IPortableComponentFactory. The
 * only member that builds something is CreateTargetPreview, which returns a
 * DesktopTargetViewModel. That view model is handed the same service resolver the factory received
 * in its constructor, so both share one source of services.
 */
using System.Collections.Generic;
using System;
using UiPath.UIAutomationNext.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformDesktop.ViewModels;
using UiPath.UIAutomationNext.Enums;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformDesktop.Services
{
    internal class ComponentFactory : IPortableComponentFactory
    {
        /// <summary>
        /// Resolver taken from the constructor and kept unchanged. It is passed through to each
        /// DesktopTargetViewModel created here.
        /// </summary>
        private readonly IServiceResolver _resolver;
        public ComponentFactory(IServiceResolver serviceResolver)
        {
            this._resolver = serviceResolver;
        }

        public IWebSelectionViewModel CreateSelection(IEnumerable<IHighlightBaseViewModel> highlights, IWebHighlightOptionsViewModel highlightOptions)
        {
            throw new NotImplementedException();
        }

        public IWebHighlightOptionsViewModel CreateHighlightOptions()
        {
            throw new NotImplementedException();
        }

        public IWebOffsetPointViewModel CreateOffsetPoint()
        {
            throw new NotImplementedException();
        }

        public IPortableTargetPreviewViewModel CreateTargetPreview()
        {
            // Each call builds a new DesktopTargetViewModel, but every instance gets the same
            // stored resolver.
            return new DesktopTargetViewModel(_resolver);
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
    }
}
