/*
 * Mirrors the Text dependency property into the Status element defined in the XAML. Whenever Text
 * changes, through a binding or through code, the change callback copies the new value into that
 * element.
 */
using System.Windows;
using System.Windows.Controls;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for BusyOverlayStatus.xaml
    /// </summary>
    public partial class BusyOverlayStatus : UserControl
    {
        public const int TotalWidth = 450;
        public const int TotalHeight = 160;

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(BusyOverlayStatus), new FrameworkPropertyMetadata(OnTextPropertyChanged));

        public BusyOverlayStatus()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BusyOverlayStatus busyOverlayStatus)
            {
                // A null Text arrives as a null NewValue and clears the shown status.
                busyOverlayStatus.Status.Text = e.NewValue as string;
            }
        }
    }
}
