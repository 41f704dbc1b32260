/*
 * Two view models connect an image control's activity model to the object library. They hand out
 * the current image and target, each passed through ShallowCopy, and write objects chosen from the
 * library back into the activity's properties. The first stores the library Target whole under
 * "Target". The trigger variant converts a ClickImageTrigger to a Target when reading, and when
 * writing it spreads that Target over separate selector properties. Both are built with isEnabled
 * false, so IsSupported reports false for them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.Shared.ObjectLibrary;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Properties;
using UiPath.Core.Activities.Design.ViewModels;
using System.Threading.Tasks;
using System.Windows.Controls;
using MenuItem = System.Windows.Controls.MenuItem;

namespace UiPath.Core.Activities.Design.ViewModels
{
    internal class ImageObjectContainerViewModel : LibraryObjectContainerViewModel
    {
        /// <summary>
        /// Control whose ModelItem and TargetModelItem are read and written; it also supplies the
        /// Dispatcher and the options menu.
        /// </summary>
        private readonly ImageControl _parent;

        /// <summary>
        /// A null config makes the base use SupportedObjectData.Disabled, and false makes
        /// IsSupported return false.
        /// </summary>
        internal ImageObjectContainerViewModel(ImageControl parent) : base(null, false)
        {
            _parent = parent;
        }

        public override bool SupportsSearch => false;

        public override IEnumerable<IObjectReference> GetObjectLibraryData()
        {
            // The array always has two slots, image first and target second. A slot is null when
            // the model item, property or value is missing, or is not an IObjectReference.
            return new[]
            {
                (_parent.ModelItem?.Properties["Image"]?.Value?.GetCurrentValue() as IObjectReference)?.ShallowCopy(),
                (_parent.TargetModelItem?.GetCurrentValue() as IObjectReference)?.ShallowCopy()
            };
        }

        public override Task SetObjectLibraryData(IEnumerable<IObjectReference> objects, bool isDrop)
        {
            // Single throws when there is no object of the type or more than one, so bad input
            // fails before the model is touched.
            var target = objects.OfType<Target>().Single();
            var image = objects.OfType<ImageTarget>().Single();

            // Dispatcher.Invoke runs the edit on the control's thread and blocks until it is done,
            // so the writes have finished before the completed task is returned.
            _parent.Dispatcher.Invoke(() =>
            {
                // Both properties are set inside one edit scope, and Complete commits them
                // together.
                using (var edit = _parent.ModelItem.BeginEdit()) {
                    // The null-conditional skips a property the model item does not have, without
                    // raising an error.
                    _parent.ModelItem.Properties["Target"]?.SetValue(target);
                    _parent.ModelItem.Properties["Image"]?.SetValue(image);
                    edit.Complete();
                }
            });
            return Task.CompletedTask;
        }

        protected override void UpdateMenuItems()
        {
            // The item is found by its command. If it is absent, for example after an earlier call
            // removed it, nothing is done.
            var addMenuItem = _parent.OptionsMenuButton.ContextMenu.Items.OfType<MenuItem>().FirstOrDefault(i => i.Command == ImageCommands.AddToLibrary);
            if (addMenuItem == null) { return; }
            if (!IsSupported())
            {
                // Removal lasts for this menu; later calls stop at the null check above.
                _parent.OptionsMenuButton.ContextMenu.Items.Remove(addMenuItem);
                return;
            }
            // The header wording depends on whether the target is the whole screen.
            addMenuItem.Header = TargetIsScreen ? UiPath_UIAutomationNext.AddToLibrary_Screen : UiPath_UIAutomationNext.AddToLibrary;
            RefreshObjectState();
        }
    }

    internal class ImageTriggerObjectContainerViewModel : LibraryObjectContainerViewModel
    {
        private readonly ImageControl _parent;

        private readonly Lazy<IObjectBrowserResources> _objectBrowserResources = new Lazy<IObjectBrowserResources>(() =>
            new UIAutomationNext.Activities.Design.ViewModels.ObjectBrowserResources());

        internal ImageTriggerObjectContainerViewModel(ImageControl parent) : base(null, false)
        {
            _parent = parent;
        }

        public override bool SupportsSearch => false;

        internal override IObjectBrowserResources ObjectBrowserResources => _objectBrowserResources.Value;

        public override IEnumerable<IObjectReference> GetObjectLibraryData()
        {
            return new[]
            {
                (_parent.ModelItem?.Properties["Image"]?.Value?.GetCurrentValue() as IObjectReference)?.ShallowCopy(),
                (_parent.TargetModelItem?.GetCurrentValue() as ClickImageTrigger)?.ToTarget()?.ShallowCopy()
            };
        }

        public override Task SetObjectLibraryData(IEnumerable<IObjectReference> objects, bool isDrop)
        {
            var image = objects.OfType<ImageTarget>().Single();
            // The Target is not stored as one object. Its Selector, InformativeScreenshot,
            // Reference and ContentHash each go into their own property.
            var targetSelectorRef = objects.OfType<Target>().Single();

            _parent.Dispatcher.Invoke(() =>
            {
                using (var edit = _parent.ModelItem.BeginEdit()) {
                    _parent.ModelItem.Properties["Image"]?.SetValue(image);
                    _parent.ModelItem.Properties["Selector"]?.SetValue(targetSelectorRef.Selector);
                    _parent.ModelItem.Properties["InformativeScreenshot"]?.SetValue(targetSelectorRef.InformativeScreenshot);
                    _parent.ModelItem.Properties["Reference"]?.SetValue(targetSelectorRef.Reference);
                    _parent.ModelItem.Properties["ContentHash"]?.SetValue(targetSelectorRef.ContentHash);
                    edit.Complete();
                }
            });
            return Task.CompletedTask;
        }

        protected override void UpdateMenuItems()
        {
            // This menu handling is the same as in ImageObjectContainerViewModel.
            var addMenuItem = _parent.OptionsMenuButton.ContextMenu.Items.OfType<MenuItem>().FirstOrDefault(i => i.Command == ImageCommands.AddToLibrary);
            if (addMenuItem == null) { return; }
            if (!IsSupported())
            {
                _parent.OptionsMenuButton.ContextMenu.Items.Remove(addMenuItem);
                return;
            }
            addMenuItem.Header = TargetIsScreen ? UiPath_UIAutomationNext.AddToLibrary_Screen : UiPath_UIAutomationNext.AddToLibrary;
            RefreshObjectState();
        }
    }
}
