/*
 * Declares an attached boolean that, when set to true on a FrameworkElement, marks the element as
 * an assertive live region and watches its automation HelpText and Name. Each later change to
 * either one raises a LiveRegionChanged automation event, so assistive tools can announce the new
 * text. Setting it back to false removes both watchers, but it leaves the live setting already
 * applied on the element as it is.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace UiPath.UIAutomationNext.Activities.Design.Behaviors
{
    internal class CustomAutomationProperties
    {
        /// <summary>
        /// The callback runs only when the effective value changes. Because the default is false,
        /// setting false on a fresh element does nothing, and setting true twice in a row
        /// subscribes only once.
        /// </summary>
        public static readonly DependencyProperty IsLiveSettingEnabledProperty =
            DependencyProperty.RegisterAttached("IsLiveSettingEnabled", typeof(bool), typeof(CustomAutomationProperties),
                new FrameworkPropertyMetadata(LiveSettingChanged) { BindsTwoWayByDefault = false });

        public static bool GetIsLiveSettingEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(IsLiveSettingEnabledProperty);
        }

        public static void SetIsLiveSettingEnabled(DependencyObject element, bool value)
        {
            element.SetValue(IsLiveSettingEnabledProperty, value);
        }

        private static void LiveSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only FrameworkElements are handled; other dependency objects silently keep the value
            // with no effect.
            if (!(d is FrameworkElement element))
                return;

            var helpTextDescriptor = DependencyPropertyDescriptor.FromProperty(
                AutomationProperties.HelpTextProperty,
                typeof(FrameworkElement)
            );

            var nameProperty = DependencyPropertyDescriptor.FromProperty(
                AutomationProperties.NameProperty,
                typeof(FrameworkElement)
            );

            if ((bool)e.NewValue)
            {
                AutomationProperties.SetLiveSetting(element, AutomationLiveSetting.Assertive);
                // Both descriptors share one handler, so a change to either the help text or the
                // name leads to the same announcement.
                helpTextDescriptor.AddValueChanged(element, OnAutomationPropertyChanged);
                nameProperty.AddValueChanged(element, OnAutomationPropertyChanged);
            }
            else
            {
                // Removal must pass the same static handler that was added, or the earlier
                // subscriptions would stay active.
                helpTextDescriptor.RemoveValueChanged(element, OnAutomationPropertyChanged);
                nameProperty.RemoveValueChanged(element, OnAutomationPropertyChanged);
            }
        }

        private static void OnAutomationPropertyChanged(object sender, EventArgs args)
        {
            var element = (UIElement)sender;
            // A peer may not exist yet if no automation client has asked for one, so one is
            // created on demand before the event is raised.
            var peer = UIElementAutomationPeer.FromElement(element) ?? UIElementAutomationPeer.CreatePeerForElement(element);
            peer.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
        }
    }
}
