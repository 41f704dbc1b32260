/*
 * Derives from ClickOCRTextWithBodyFactory, so each ClickOCRText first gets the shared target
 * defaults and the settings OCR engine. After that, this factory sets a double click and a
 * double-click display name from resources.
 */
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design
{
    [ActivityFiltering(ActivityFilterType.Win32)]
    public sealed class DoubleClickOCRTextWithBodyFactory : ClickOCRTextWithBodyFactory
    {
        public override ClickOCRText Create(System.Windows.DependencyObject target, System.Windows.IDataObject dataObject)
        {
            ClickOCRText activity = base.Create(target, dataObject);
            activity.ClickType = ClickType.Double;
            activity.DisplayName = Activities.Properties.UiPath_Core_Activities.DoubleClickOCRTextWithBodyFactoryDisplayName;
            return activity;
        }
    }
}
