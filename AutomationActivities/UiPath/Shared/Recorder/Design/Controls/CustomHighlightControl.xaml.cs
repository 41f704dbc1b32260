/*
 * A WPF user control whose ViewModel dependency property doubles as its data source: each new view
 * model assigned to it becomes the control's DataContext, so the XAML bindings resolve against
 * that view model.
 */
using System.Windows;
using System.Windows.Controls;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.Controls
{
    /// <summary>
    /// Interaction logic for CustomHightlightControl.xaml
    /// </summary>
    internal partial class CustomHighlightControl : UserControl
    {
        public CustomHighlightControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered with a change callback and no explicit default, so ViewModel starts null
        /// until assigned.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel),
                                        typeof(ICustomHighlightViewModel),
                                        typeof(CustomHighlightControl),
                                        new FrameworkPropertyMetadata(ViewModelPropertyChanged));

        public ICustomHighlightViewModel ViewModel
        {
            get { return (ICustomHighlightViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        private static void ViewModelPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as CustomHighlightControl;
            if (control != null)
            {
                // A null view model sets DataContext to null locally instead of letting it inherit
                // from the parent.
                control.DataContext = e.NewValue;
            }
        }
    }
}
