/*
 * Builds the hint text shown for an indicate-target prompt from the activity behind a ModelItem.
 * It first picks an element kind (element, screenshot, window or browser) from the types and
 * interfaces the activity implements. Trigger activities always get the on-screen prompt. A target
 * inside a window, browser or ElementScope container gets wording for that container, and anything
 * else gets the on-screen prompt with the element kind filled in. ConvertBack leaves the source
 * untouched.
 */
using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Hosting;
using System.Activities.Presentation.Model;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace UiPath.Core.Activities.Design
{
    public class ModelItemToTextConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            var modelItem = value as ModelItem;
            if (value == null)
                return string.Empty;
            // Order of the checks matters: an image activity is labeled Screenshot even if it also
            // implements a window or browser container interface.
            var elemType = UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.Element;
            var shadowActivity = modelItem.GetCurrentValue();
            if (shadowActivity is IImageActivity)
                elemType = UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.Screenshot;
            else if (shadowActivity is IWindowContainer || shadowActivity is BaseWindow || shadowActivity is CloseWindow)
                elemType = UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.Window;
            else if (shadowActivity is IBrowserContainer)
                elemType = UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.Browser;
            // Triggers are matched either as a TriggerActivity or by implementing any closed form
            // of the generic ITriggerActivity interface.
            if (shadowActivity is TriggerActivity || 
                shadowActivity.GetType().GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(UiPath.Platform.Triggers.ITriggerActivity<>)))
            {
                return String.Format(Properties.UiPath_Core_Activities_Design.IndicateOnScreen, elemType);
            }
            if (TargetHelper.IsInContainer(modelItem))
            {
                var parent = TargetHelper.GetParentContainer(modelItem);
                var parentShadow = parent.GetCurrentValue() as Activity;
                // Inside a window container a window target gets its own message, while any other
                // kind is formatted into the inside-window text; the kind is compared by its
                // resource string value.
                if (parentShadow is IWindowContainer)
                {
                    if (elemType == UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.Window)
                    {
                        return Properties.UiPath_Core_Activities_Design.TargetIsWindow;
                    }
                    return String.Format(Properties.UiPath_Core_Activities_Design.IndicateInsideWindow, elemType);
                }
                if (parentShadow is IBrowserContainer)
                {
                    return String.Format(Properties.UiPath_Core_Activities_Design.IndicateInsideBrowser, elemType);
                }

                // Inside an ElementScope the element kind is not formatted in; only screenshots
                // and windows get separate messages.
                if(parentShadow is ElementScope)
                {
                    if (elemType == UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.Screenshot)
                    {
                        return Properties.UiPath_Core_Activities_Design.IndicateImageInsideContainer;
                    }
                    if (elemType == UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design.Window)
                    {
                        return Properties.UiPath_Core_Activities_Design.WindowIsContainer;
                    }
                    return Properties.UiPath_Core_Activities_Design.ContainerElement;
                }
            }
            // Also reached when the parent container is none of the three kinds handled above.
            return String.Format(Properties.UiPath_Core_Activities_Design.IndicateOnScreen, elemType);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        #endregion
    }
}
