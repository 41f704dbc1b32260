/*
 * Links an open-page activity's designer to the object library. GetObjectLibraryData wraps the
 * activity's current value as a single OpenBrowserReference. SetObjectLibraryData writes a chosen
 * reference back onto the activity's URL, screenshot, browser type, reference and hash properties
 * on the UI thread. RefreshObjectState locks the URL box while the activity is linked to the
 * library.
 */
using System.Activities.Presentation.Model;
using UiPath.Core.Activities.ScopeActivities;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.Shared.ObjectLibrary;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace UiPath.Core.Activities.Design.ViewModels
{
    internal class OpenPageContainerViewModel : LibraryObjectContainerViewModel
    {
        private readonly OpenPageDesigner _parentDesigner;
        public OpenPageContainerViewModel(OpenPageDesigner parentDesigner) : base(null, false)
        {
            _parentDesigner = parentDesigner;
        }
        public override bool TargetIsScreen => true;
        public override IEnumerable<IObjectReference> GetObjectLibraryData()
        {
            // A null ModelItem passes null to FromOpenBrowser, and a copy of its result is
            // returned.
            return new[] { OpenBrowserReference.FromOpenBrowser(_parentDesigner.ModelItem?.GetCurrentValue() as OpenBrowser).ShallowCopy() };
        }
        public override Task SetObjectLibraryData(IEnumerable<IObjectReference> objects, bool isDrop)
        {
            // Only the first object counts. An empty sequence, or a first item of another type,
            // writes nothing.
            if (!(objects.FirstOrDefault() is OpenBrowserReference browserRef))
            {
                return Task.CompletedTask;
            }
            // All five writes run on the designer's dispatcher inside one edit scope, so they land
            // together as one change. Complete must be called, or disposing the scope reverts
            // them.
            _parentDesigner.Dispatcher.Invoke(() =>
            {
                using (var editScope = _parentDesigner.ModelItem.BeginEdit())
                {
                    _parentDesigner.ModelItem.Properties["Url"].SetValue(browserRef.Url);
                    _parentDesigner.ModelItem.Properties["InformativeScreenshot"].SetValue(browserRef.InformativeScreenshot);
                    _parentDesigner.ModelItem.Properties["BrowserType"].SetValue(browserRef.BrowserType);
                    _parentDesigner.ModelItem.Properties["Reference"].SetValue(browserRef.Reference);
                    _parentDesigner.ModelItem.Properties["ContentHash"].SetValue(browserRef.ContentHash);
                    editScope.Complete();
                }
            });
            return Task.CompletedTask;
        }
        protected override void UpdateMenuItems()
        {
            var btnOptions = _parentDesigner.OptionsButton;
            if (btnOptions == null) return;
            // This only ever hides the button. Nothing here makes it visible again once it is
            // collapsed.
            if (!IsSupported()) btnOptions.Visibility = System.Windows.Visibility.Collapsed;
        }
        public override void RefreshObjectState()
        {
            base.RefreshObjectState();
            // A linked URL comes from the library entry, so hand edits are blocked until the
            // object is unlinked.
            _parentDesigner.txtUrl.IsEnabled = !ObjectIsLinked;
        }
    }
}
