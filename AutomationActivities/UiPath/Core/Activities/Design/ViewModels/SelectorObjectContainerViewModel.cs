/*
 * Connects a selector control's trigger activity to the object library through a Target.
 * GetObjectLibraryData turns the trigger activity into one Target, or an empty Target when none is
 * available. SetObjectLibraryData copies a Target's selector, screenshot, reference and hash back
 * onto the control's model item in one edit scope. UpdateMenuItems removes or relabels the
 * add-to-library menu entry.
 */
using System.Activities.Presentation.Model;
using System.Linq;
using System.Windows.Controls;
using UiPath.Shared.ObjectLibrary;
using System.Threading.Tasks;
using System.Collections.Generic;
namespace UiPath.Core.Activities.Design.ViewModels
{
    internal class SelectorObjectContainerViewModel : LibraryObjectContainerViewModel
    {
        private readonly SelectorControl _parent;
        internal SelectorObjectContainerViewModel(SelectorControl parent) : base(null, false)
        {
            _parent = parent;
        }
        public override IEnumerable<IObjectReference> GetObjectLibraryData()
        {
            // Any null along the chain (model item, activity, conversion) falls back to a new
            // Target, so the sequence always holds exactly one item.
            return new[] { ((_parent.TargetModelItem?.GetCurrentValue() as SelectorTriggerActivity)?.ToTarget() as Target)?.ShallowCopy() ?? new Target() };
        }
        public override Task SetObjectLibraryData(IEnumerable<IObjectReference> objects, bool isDrop)
        {
            // Single throws unless exactly one Target is among the objects.
            var targetRef = objects.OfType<Target>().Single();
            _parent.Dispatcher.Invoke(() =>
            {
                using (var editScope = _parent.ModelItem.BeginEdit())
                {
                    // The null-conditional calls skip any property the indexer returns as null.
                    _parent.ModelItem.Properties["Selector"]?.SetValue(targetRef.Selector);
                    _parent.ModelItem.Properties["InformativeScreenshot"]?.SetValue(targetRef.InformativeScreenshot);
                    _parent.ModelItem.Properties["Reference"]?.SetValue(targetRef.Reference);
                    _parent.ModelItem.Properties["ContentHash"]?.SetValue(targetRef.ContentHash);
                    editScope.Complete();
                }
            });
            return Task.CompletedTask;
        }
        protected override void UpdateMenuItems()
        {
            var btnOptions = _parent.OptionsButton;
            if (btnOptions == null) return;
            // The entry is found by its command, not by its position in the menu.
            var addToLibraryALC = btnOptions.ContextMenu.Items.OfType<MenuItem>().FirstOrDefault(i => i.Command == ImageCommands.AddToLibrary);
            if (addToLibraryALC != null)
            {
                if (!IsSupported())
                {
                    // Once removed, later calls find no entry and do nothing.
                    btnOptions.ContextMenu.Items.Remove(addToLibraryALC);
                    return;
                }
                addToLibraryALC.Header = TargetIsScreen ? UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AddToLibrary_Screen : UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AddToLibrary;
                // Refreshes the linked state after the header is set so the menu matches the
                // current object.
                RefreshObjectState();
            }
        }
    }
}
