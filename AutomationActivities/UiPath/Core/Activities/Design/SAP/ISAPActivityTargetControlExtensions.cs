/*
 * Adds an SAP framework check to a designer's target indicate. EnsureSapCheck subscribes to the
 * element's Loaded and Unloaded events, which add and remove OnIndicateOnScreenUpdated on the
 * designer's target control, so the check runs while the designer is loaded. The check reads the
 * designer's SapSupportedFramework attributes and accepts an element that matches one of them.
 * Otherwise it cancels the indicate and shows an error.
 */
using System.Activities.Presentation;
using System.Linq;
using System.Reflection;
using System.Windows;
using UiPath.Core.Activities.SAP;
using static UiPath.Core.Setup;
using UiPath.Core.Activities.Design.Controls;
using UiPath.Core.Activities.Design.Designers.SAP;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Core.UI;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Core.Activities.Design.SAP
{
    public static class ISAPActivityTargetControlExtensions
    {
        private const string SUBSYSTEM_ATTRIBUTE = "subsystem";
        private const string SAP_SUBSYSTEM = "sap";

        private const string WEB_FRAMEWORK_ATTRIBUTE = "uipath-web-automation-framework";
        /// <summary>
        /// Values of the web automation framework attribute that identify Fiori and WebGui
        /// elements.
        /// </summary>
        private const int SAP_FIORI_WEB_FRAMEWORK = 2;
        private const int SAP_WEBGUI_WEB_FRAMEWORK = 4;

        public static void EnsureSapCheck(this ISAPActivityTargetControl designer)
        {
            // A designer that is not a WPF element gets no check.
            if (designer is FrameworkElement element)
            {
                // The handlers are static methods, so Unloaded removes the same delegate that
                // Loaded added.
                element.Loaded += FrameworkElementLoaded;
                element.Unloaded += FrameworkElementUnloaded;
            }
        }

        private static void FrameworkElementLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is ISAPActivityTargetControl designer)
            {
                designer.TargetControl.IndicateOnScreenUpdated += OnIndicateOnScreenUpdated;
            }
        }

        private static void FrameworkElementUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is ISAPActivityTargetControl designer)
            {
                designer.TargetControl.IndicateOnScreenUpdated -= OnIndicateOnScreenUpdated;
            }
        }

        private static void OnIndicateOnScreenUpdated(object sender, IndicateEventArgs eventArgs)
        {
            bool showError = true;
            var element = eventArgs.Element;
            // When no element was indicated, nothing is cancelled or shown.
            if (element == null)
            {
                return;
            }

            // A sender that is not a TargetSelectorControl bound to an SAP designer keeps
            // showError true and gets the generic element error below.
            if (sender is TargetSelectorControl targetSelectorControl && targetSelectorControl.DataContext is ISAPActivityTargetControl sapActivityTargetControl)
            {
                var availableFrameworkList = sapActivityTargetControl.GetType().GetCustomAttributes<SapSupportedFrameworkAttribute>().Select(att => att.SapSupportedUi).ToArray();
                // A designer with no attribute is treated as WinGui only. The subsystem value must
                // be the string "sap", because string.Equals(object) returns false for any
                // non-string value.
                if (availableFrameworkList.Length == 0 || availableFrameworkList.Contains(SapSupportedFramework.WinGui))
                {
                    if (SAP_SUBSYSTEM.Equals(element.Get(UiNodeAttribute.UiSystemName, true)))
                    {
                        showError = false;
                    }
                }

                if (availableFrameworkList.Contains(SapSupportedFramework.WebGui) || availableFrameworkList.Contains(SapSupportedFramework.Fiori))
                {
                    var webFramework = element.Get(UiNodeAttribute.UiPathWebAutomationFramework, true);
                    // For example, ReadStatusbarDesigner lists WinGui and WebGui, so an element
                    // whose framework value is 4 passes, while one whose value is 2 (Fiori) is
                    // rejected.
                    if ((availableFrameworkList.Contains(SapSupportedFramework.WebGui) && webFramework is int value && value == SAP_WEBGUI_WEB_FRAMEWORK) ||
                        (availableFrameworkList.Contains(SapSupportedFramework.Fiori) && webFramework is int fioriValue && fioriValue == SAP_FIORI_WEB_FRAMEWORK))
                    {
                        showError = false;
                    }
                }

                if (showError)
                {
                    // Reset so that the generic element error below is not shown as well.
                    showError = false;
                    eventArgs.Cancel = true;
                    // With no attributes the message names only SAP WinGui; otherwise it joins the
                    // friendly names with commas, e.g. "SAP WinGui, SAP WebGui (SAP GUI for
                    // HTML)".
                    string frameworkText = availableFrameworkList.Length == 0 ? SapSupportedFramework.WinGui.ToFriendlyName() : string.Join(", ", availableFrameworkList.Select((SapSupportedFramework f) => f.ToFriendlyName()));
                    ShowError.Invoke(string.Format(UiPath_Core_Activities_Design.SAPFrameworkErrorText, frameworkText.ToBold()));
                }
            }

            if (showError)
            {
                eventArgs.Cancel = true;
                ShowError.Invoke(UiPath_Core_Activities_Design.SAPElementErrorText);
            }
        }
    }
}
