using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UiPath.UIAutomationNext.Activities.Design.Controls
{
    /// <summary>
    /// A combo box of values for one property of the activity, named by PropertyName, with a
    /// button beside it; the combo box's selection changes bubble up through the control.
    /// </summary>
    public class ComboboxControl : UserControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ComboboxControl));

        public static readonly DependencyProperty PropertyNameProperty =
            DependencyProperty.Register(nameof(PropertyName), typeof(string), typeof(ComboboxControl));

        public ComboboxControl()
        {
            ComboBox = new ComboBox();
            ComboBox.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding(nameof(ItemsSource)) { Source = this });
            Button = new Button { Content = "..." };

            var panel = new DockPanel();
            DockPanel.SetDock(Button, Dock.Right);
            panel.Children.Add(Button);
            panel.Children.Add(ComboBox);
            Content = panel;
        }

        public ComboBox ComboBox { get; }

        public Button Button { get; }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string PropertyName
        {
            get => (string)GetValue(PropertyNameProperty);
            set => SetValue(PropertyNameProperty, value);
        }

        public event RoutedEventHandler SelectionChanged
        {
            add => AddHandler(Selector.SelectionChangedEvent, value);
            remove => RemoveHandler(Selector.SelectionChangedEvent, value);
        }
    }
}
