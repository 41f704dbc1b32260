/*
 * Shared resource dictionary of editor styles and templates, built once and reused, whose password
 * editor writes the typed password into the edited property as a string argument.
 */
using System.Collections.Generic;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using System.Windows.Controls;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Dictionary of styles, templates, and values.
    /// </summary>
    public partial class EditorResources : ResourceDictionary
    {
        /// <summary>
        /// Holds the single instance; it stays null until GetResources is first called.
        /// </summary>
        private static ResourceDictionary s_resources;

        /// <summary>
        /// Returns the shared resource dictionary.
        /// </summary>
        internal static ResourceDictionary GetResources()
        {
            // Built on first use, so later calls get the same instance and its XAML is parsed only
            // once.
            if (s_resources == null)
            {
                s_resources = new EditorResources();
            }
            return s_resources;
        }

        public EditorResources()
        {
            this.InitializeComponent();
        }

        private void PasswordEditor_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The event is ignored unless it comes from a PasswordBox whose DataContext is a
            // PropertyValue.
            if (sender is PasswordBox box && box.DataContext is PropertyValue value)
            {
                // Each change replaces the whole value with a new literal InArgument<string>, so
                // "ab" becomes InArgument<string>("ab").
                value.Value = new System.Activities.InArgument<string>(box.Password);
            }
        }
    }
}
