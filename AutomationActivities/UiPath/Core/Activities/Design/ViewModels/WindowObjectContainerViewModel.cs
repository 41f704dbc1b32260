/*
 * Maps the window-like scope activities (browser, window, open-application, close-window) to their
 * library reference types and back. GetObjectLibraryData picks the reference type from the
 * activity's runtime type. SetObjectLibraryData writes the first reference's fields onto the model
 * item in one edit scope. GetSerializationInfo returns the matching serialization info for an
 * activity type name.
 */
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using UiPath.Core.Activities.ScopeActivities;
using UiPath.Shared.ObjectLibrary;
namespace UiPath.Core.Activities.Design.ViewModels
{
    internal class WindowObjectContainerViewModel : LibraryObjectContainerViewModel
    {
        private readonly WindowControl _windowControl;
        public WindowObjectContainerViewModel(WindowControl parent, SerializationInfo serInfo) : base(null, false)
        {
            _windowControl = parent;
        }
        // Screenshot of the window, not of the targeted element
        public override bool TargetIsScreen => true;
        public override IEnumerable<IObjectReference> GetObjectLibraryData()
        {
            // The match is on the runtime type of the model item's current value, tested in the
            // listed order.
            switch (ModelItem?.GetCurrentValue())
            {
                case BrowserScope browserScope:
                    // The array can hold a null element if the conversion returns null.
                    return new[] { TargetBrowserReference.FromBrowserScope(browserScope)?.ShallowCopy() };
                case WindowScope windowScope:
                    return new[] { TargetWindowReference.FromWindowScope(windowScope)?.ShallowCopy() };
                case OpenApplication openAppScope:
                    return new[] { TargetAppReference.FromOpenApplication(openAppScope)?.ShallowCopy() };
                case CloseWindow closeWindowScope:
                    return new[] { TargetWindowReference.FromCloseWindow(closeWindowScope)?.ShallowCopy() };
            }
            // A null model item, or any other activity type, gives an empty sequence.
            return Enumerable.Empty<IObjectReference>();
        }
        public override Task SetObjectLibraryData(IEnumerable<IObjectReference> objects, bool isDrop)
        {
            // Writes go through the control's dispatcher and run as one edit, which Complete
            // commits.
            _windowControl.Dispatcher.Invoke(() =>
            {
                using (var editScope = _windowControl.ModelItem.BeginEdit())
                {
                    // Only the first object counts. If it matches none of the three types, the
                    // scope completes with no changes.
                    if (objects.FirstOrDefault() is TargetBrowserReference browserRef)
                    {
                        ModelItem.Properties["Selector"].SetValue(browserRef.Selector);
                        ModelItem.Properties["InformativeScreenshot"].SetValue(browserRef.InformativeScreenshot);
                        // BrowserType is written only for browser references.
                        ModelItem.Properties["BrowserType"].SetValue(browserRef.BrowserType);
                        ModelItem.Properties["Reference"].SetValue(browserRef.Reference);
                        ModelItem.Properties["ContentHash"].SetValue(browserRef.ContentHash);
                    }
                    else if (objects.FirstOrDefault() is TargetWindowReference windowRef)
                    {
                        ModelItem.Properties["Selector"].SetValue(windowRef.Selector);
                        ModelItem.Properties["InformativeScreenshot"].SetValue(windowRef.InformativeScreenshot);
                        ModelItem.Properties["Reference"].SetValue(windowRef.Reference);
                        ModelItem.Properties["ContentHash"].SetValue(windowRef.ContentHash);
                    }
                    else if (objects.FirstOrDefault() is TargetAppReference appRef)
                    {
                        ModelItem.Properties["Selector"].SetValue(appRef.Selector);
                        ModelItem.Properties["InformativeScreenshot"].SetValue(appRef.InformativeScreenshot);
                        // FileName is written only for application references.
                        ModelItem.Properties["FileName"].SetValue(appRef.FileName);
                        ModelItem.Properties["Reference"].SetValue(appRef.Reference);
                        ModelItem.Properties["ContentHash"].SetValue(appRef.ContentHash);
                    }
                    editScope.Complete();
                }
            });
            return Task.CompletedTask;
        }
        protected override void UpdateMenuItems()
        {
            var btnOptions = _windowControl.OptionsButton;
            // The add entry is found by its command within the options button's context menu.
            var addToLibraryALC = btnOptions.ContextMenu.Items.OfType<MenuItem>().FirstOrDefault(i => i.Command == SelectorCommands.AddToLibrary);
            if (addToLibraryALC != null)
            { 
                if (!IsSupported())
                {
                    // Once removed, later calls find no entry and leave the menu as it is.
                    btnOptions.ContextMenu.Items.Remove(addToLibraryALC);
                    return;
                }
                addToLibraryALC.Header = TargetIsScreen ? UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AddToLibrary_Screen : UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AddToLibrary;
            }
        }
        public static SerializationInfo GetSerializationInfo(string activityTypeName)
        {
            switch (activityTypeName)
            {
                // WindowScope and CloseWindow share the window reference info, matching
                // GetObjectLibraryData, which maps both to TargetWindowReference.
                case nameof(WindowScope):
                case nameof(CloseWindow):
                    return TargetWindowReference.SerializationInfo;
                case nameof(BrowserScope):
                    return TargetBrowserReference.SerializationInfo;
                case nameof(OpenApplication):
                    return TargetAppReference.SerializationInfo;
                default:
                    // Any other type name gives null.
                    return null;
            }
        }
    }
}
