/*
 * Code-behind for a dialog that picks a variable or an argument from a list with a search box. Its
 * handlers only set DialogResult. It becomes true from OK, a double-click, Enter outside the
 * search box, or Enter in a non-empty search box, and false from Cancel or Escape.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Core.Activities.Design.ViewModels;

namespace UiPath.Core.Activities.Design.Windows
{
    internal partial class PlaceholderWindow
    {
        /// <summary>
        /// Static, so one command object serves every window.
        /// </summary>
        public static RoutedCommand ChooseVariableCommand { get; } = new RoutedCommand();

        public static RoutedCommand CreateVariableCommand { get; } = new RoutedCommand();

        public static RoutedCommand ChooseArgumentCommand { get; } = new RoutedCommand();

        public static RoutedCommand CreateArgumentCommand { get; } = new RoutedCommand();

        public PlaceholderWindow(PlaceholderWindowViewModel placeholderWindowViewModel)
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            InitializeComponent();
            DataContext = placeholderWindowViewModel;
            // The caption depends on whether the view model is choosing a variable or an argument.
            ApplicationName = placeholderWindowViewModel.IsVariable
                ? UiPath_Core_Activities_Design.ChooseVariable
                : UiPath_Core_Activities_Design.ChooseArgument;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog.
            DialogResult = true;
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void PropertyList_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DialogResult = true;
            e.Handled = true;
        }

        private void PropertyWindow_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                DialogResult = false;
                return;
            }
            // While the search box has focus, Enter is left to SearchTextBox_OnKeyDown. That
            // handler accepts only when the search text is non-empty, so Enter in an empty search
            // box does nothing.
            if (e.Key == Key.Enter && !SearchTextBox.IsFocused)
            {
                e.Handled = true;
                DialogResult = true;
            }
        }

        private void PropertyList_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The search box gets focus once the list loads, so typing goes straight into it.
            SearchTextBox.Focus();
        }

        private void SearchTextBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter with, for example, "ab" typed accepts the dialog, while Enter with empty text
            // is ignored here.
            if (e.Key == Key.Enter && SearchTextBox.Text.Length > 0)
            {
                DialogResult = true;
                e.Handled = true;
            }
        }
    }
}
