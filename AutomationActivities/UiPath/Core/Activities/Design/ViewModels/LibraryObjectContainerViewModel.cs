using System;
using UiPath.Core.Activities.Services;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.ViewModels.DragDrop;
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
        /// The repository config says which library objects can be dropped here; isEnabled is
        /// false for the activities that the library does not serve. Without a config
        /// nothing can be dropped here.
        /// </summary>
        protected LibraryObjectContainerViewModel(SupportedObjectData supportedObjectData, bool isEnabled) : base(supportedObjectData ?? SupportedObjectData.Disabled)
        {
            IsEnabled = isEnabled;
        }
        /// <summary>
        /// Set at construction; IsSupported reports false when it is false.
        /// </summary>
        protected bool IsEnabled { get; }
        protected override IUiNodeProvider GetUiNodeProvider()
        {
            return new UiNodeProvider();
        }
        internal override IObjectBrowserResources ObjectBrowserResources => _objectBrowserResources.Value;
        public override string IconPackage => "UnifiedTarget";
        public override string AutoAddProjectSettingKey => UIAutomationNext.PropertySettings.Property.EnableAutoAddToOR.Key;
        /// <summary>
        /// Needs both the base check and IsEnabled; UpdateMenuItems in the image view models
        /// removes the library menu item when this fails.
        /// </summary>
        public override bool IsSupported() => base.IsSupported() && IsEnabled;
    }
}
