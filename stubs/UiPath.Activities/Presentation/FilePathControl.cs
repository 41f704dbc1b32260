// Stand-in for the design host's control library (outside code): a path box with a browse button
// that opens the system's file dialog and raises FileSelected with the chosen path.
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace UiPath.Activities.Presentation
{
    public class FilePathControl : ContentControl
    {
        public static readonly RoutedEvent FileSelectedEvent = EventManager.RegisterRoutedEvent(
            nameof(FileSelected), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FilePathControl));

        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register(nameof(Path), typeof(string), typeof(FilePathControl));

        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register(nameof(Filter), typeof(string), typeof(FilePathControl));

        private readonly TextBox _pathBox = new TextBox { IsReadOnly = true, MinWidth = 120 };

        public FilePathControl()
        {
            var browse = new Button { Content = "...", MinWidth = 24 };
            browse.Click += (s, e) => Browse();

            var panel = new DockPanel();
            DockPanel.SetDock(browse, Dock.Right);
            panel.Children.Add(browse);
            panel.Children.Add(_pathBox);
            Content = panel;
        }

        public event RoutedEventHandler FileSelected
        {
            add => AddHandler(FileSelectedEvent, value);
            remove => RemoveHandler(FileSelectedEvent, value);
        }

        /// <summary>
        /// The chosen file's path.
        /// </summary>
        public string Path
        {
            get => (string)GetValue(PathProperty);
            set
            {
                SetValue(PathProperty, value);
                _pathBox.Text = value;
            }
        }

        /// <summary>
        /// The file dialog's filter, such as "Assemblies|*.dll".
        /// </summary>
        public string Filter
        {
            get => (string)GetValue(FilterProperty);
            set => SetValue(FilterProperty, value);
        }

        private void Browse()
        {
            var dialog = new OpenFileDialog { Filter = string.IsNullOrEmpty(Filter) ? "*.*|*.*" : Filter };
            if (dialog.ShowDialog() == true)
            {
                Path = dialog.FileName;
                RaiseEvent(new FileSelectedRoutedEventArgs(FileSelectedEvent, this, dialog.FileName));
            }
        }
    }
}
