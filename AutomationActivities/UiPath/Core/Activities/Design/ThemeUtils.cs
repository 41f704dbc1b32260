/*
 * Adds one theme resource dictionary to the running WPF application. The dark dictionary is used
 * when the theme is Dark, and the classic one for any other value or none. A theme passed in takes
 * precedence over the one the workflow designer registry reports. Exceptions, such as from a path
 * that is not an absolute URI, are traced rather than rethrown.
 */
using System;
using System.Windows;
using System.Diagnostics;

using UiPath.Activities.Contracts;

namespace UiPath.Core.Activities.Design
{
    public static class ThemeUtils
    {
        private const string _dark = "Dark";

        public static void SetupTheme(string pathToClassicThemeResources, string pathToDarkThemeResources, string themeFromApi)
        {
            try
            {
                // Without a running WPF application, there are no resources to merge into.
                if (Application.Current == null)
                    return;

                var currentTheme = themeFromApi
                                   ?? WorkflowDesignerContractRegistry.Instance?.Info?.CurrentTheme;

                if (currentTheme == _dark)
                {
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(pathToDarkThemeResources, UriKind.Absolute) });
                    return;
                }
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(pathToClassicThemeResources, UriKind.Absolute) });
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
            }
        }
    }
}
