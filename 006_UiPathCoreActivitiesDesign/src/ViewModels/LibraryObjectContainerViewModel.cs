using System;
using UiPath.Core.Activities.Services;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary;
using System.Windows.Controls;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.Core.Activities.Design.ViewModels
{
    internal abstract class LibraryObjectContainerViewModel: UiPath.Shared.ObjectLibrary.LibraryObjectContainerViewModel
    {
        private readonly Lazy<IObjectBrowserResources> _objectBrowserResources = new Lazy<IObjectBrowserResources>(() =>
            new UIAutomationNext.Activities.Design.ViewModels.ObjectBrowserResources());
        /// <summary>
        /// Never assigned here, so it stays false unless set elsewhere, and IsSupported then
        /// reports false.
        /// </summary>
        protected bool IsEnabled { get; }
        protected override IUiNodeProvider GetUiNodeProvider()
        {
            return new UiNodeProvider();
        }
        internal override IObjectBrowserResources ObjectBrowserResources => _objectBrowserResources.Value;
        public override string IconPackage => "UnifiedTarget";
        public override string AutoAddProjectSettingKey => Property.EnableAutoAddToOR.Key;
        /// <summary>
        /// Needs both the base check and IsEnabled; UpdateMenuItems in the image view models
        /// removes the library menu item when this fails.
        /// </summary>
        public override bool IsSupported() => base.IsSupported() && IsEnabled;
    }
}
