using System;
using System.Windows;

namespace UiPath.Shared.Activities.Design.Windows
{
    /// <summary>
    /// The window of the designers' message boxes, in the design host's look: the host gives its
    /// resources and the type of its window chrome when the designers start.
    /// </summary>
    internal class MessageBoxEx : Window
    {
        public static ResourceDictionary ResourceDictionary { get; set; }

        /// <summary>
        /// A chrome type with a parameterless constructor and a static SetChrome(Window, chrome), as
        /// the host's themed windows have.
        /// </summary>
        public static Type WindowChromeType { get; set; }

        public MessageBoxEx()
        {
            if (ResourceDictionary != null)
            {
                Resources.MergedDictionaries.Add(ResourceDictionary);
            }

            if (WindowChromeType?.GetMethod("SetChrome", new[] { typeof(Window), WindowChromeType }) is { } setChrome)
            {
                setChrome.Invoke(null, new[] { this, Activator.CreateInstance(WindowChromeType) });
            }
        }
    }
}
