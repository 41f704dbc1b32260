// Stand-in for UiPath.Activities.Presentation.Converters.ActivityIconConverter of the design host's
// control library: turns an activity (its model item, its type or the activity itself) into the
// icon that the package named by AssemblyIconProvider keeps under the key "<ActivityName>Icon" in its
// Themes/Icons.xaml dictionary; no package, dictionary or key gives no icon.
using System;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UiPath.Activities.Presentation.Converters
{
    public abstract class ActivityIconConverter : IValueConverter
    {
        private static readonly Dictionary<string, ResourceDictionary> Dictionaries = new Dictionary<string, ResourceDictionary>();

        /// <summary>
        /// The simple name of the assembly that holds the icons.
        /// </summary>
        protected abstract string AssemblyIconProvider { get; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var activityType = value as Type ?? (value as ModelItem)?.ItemType ?? value?.GetType();
            if (activityType == null)
            {
                return null;
            }

            var name = activityType.Name;
            var tick = name.IndexOf('`');
            if (tick >= 0)
            {
                name = name.Substring(0, tick);
            }

            var icons = GetIcons(AssemblyIconProvider);
            var key = name + "Icon";
            return icons != null && icons.Contains(key) ? icons[key] : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static ResourceDictionary GetIcons(string assemblyName)
        {
            if (string.IsNullOrEmpty(assemblyName))
            {
                return null;
            }

            lock (Dictionaries)
            {
                if (!Dictionaries.TryGetValue(assemblyName, out var icons))
                {
                    try
                    {
                        icons = new ResourceDictionary
                        {
                            Source = new Uri($"pack://application:,,,/{assemblyName};component/Themes/Icons.xaml", UriKind.Absolute)
                        };
                    }
                    catch (Exception ex) when (ex is System.IO.IOException || ex is UriFormatException || ex is InvalidOperationException)
                    {
                        icons = null;
                    }

                    Dictionaries[assemblyName] = icons;
                }

                return icons;
            }
        }
    }
}
