/*
 * Lets a button open its ContextMenu on an ordinary click while its attached Enabled property is
 * true. Any change of the property hooks the Click handler, and the handler re-reads the property
 * on every click, so setting the property back to false disables the menu without unhooking.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace UiPath.UIAutomationNext.Activities.Design.Behaviors
{
    internal class OpenContextMenuOnClickBehavior
    {
        private static readonly DependencyProperty OpenContextMenuOnClickProperty = DependencyProperty.RegisterAttached(
            "Enabled",
            typeof(bool),
            typeof(OpenContextMenuOnClickBehavior),
            new PropertyMetadata(HandlePropertyChanged));

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(OpenContextMenuOnClickProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(OpenContextMenuOnClickProperty, value);
        }

        private static void HandlePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is ButtonBase dockableContent)
            {
                // Removing before adding keeps exactly one subscription, however often the
                // property changes.
                dockableContent.Click -= ExecuteClick;
                dockableContent.Click += ExecuteClick;
            }
        }

        private static void ExecuteClick(object sender, RoutedEventArgs args)
        {
            // The handler stays attached after the property turns false, so this check is what
            // stops the menu from opening.
            if (!GetEnabled(sender as DependencyObject))
                return;

            if (sender is ButtonBase ctrl && ctrl.ContextMenu != null)
            {
                // The target is set first because the menu is opened from code rather than by a
                // right-click, and this gives it the button as the element to be placed against.
                ctrl.ContextMenu.PlacementTarget = ctrl;
                ctrl.ContextMenu.IsOpen = true;
            }
        }
    }
}
