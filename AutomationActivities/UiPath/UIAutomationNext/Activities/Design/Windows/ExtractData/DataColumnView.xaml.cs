/*
 * Code-behind for a column editor in the data preview that forwards user actions to commands bound
 * from its data context and places a column preview tooltip beside itself. The constructor binds
 * the FocusLost and DoubleClick properties to FocusLostCommand and DoubleClickCommand, so whatever
 * is the DataContext supplies them. Enter commits the name text box to its source and Escape
 * restores it from the source. Both keys then raise the focus-lost command, just as losing focus
 * does. When the tooltip opens, its side relative to the column decides which way the preview
 * arrow points.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using UiPath.Shared.Recorder.Design.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData
{
    /// <summary>
    /// Interaction logic for DataColumnView.xaml
    /// </summary>
    internal partial class DataColumnView
    {
        public static readonly DependencyProperty FocusLostProperty =
            DependencyProperty.Register(nameof(FocusLost), typeof(ICommand), typeof(DataColumnView), new PropertyMetadata(null));

        public static readonly DependencyProperty DoubleClickProperty =
            DependencyProperty.Register(nameof(DoubleClick), typeof(ICommand), typeof(DataColumnView), new PropertyMetadata(null));

        public DataColumnView()
        {
            InitializeComponent();
            // These path bindings resolve against the inherited DataContext. If the DataContext
            // lacks these commands, the properties keep their null default and the handlers below
            // do nothing.
            SetBinding(FocusLostProperty, "FocusLostCommand");
            SetBinding(DoubleClickProperty, "DoubleClickCommand");
            MouseDoubleClick += OnMouseDoubleClick;
            ColumnPreviewTooltip.Opened += ToolTipOpenedHandler;
            ColumnPreviewTooltip.CustomPopupPlacementCallback = PositionTooltip;
        }

        public ICommand DoubleClick
        {
            get => (ICommand)GetValue(DoubleClickProperty);
            set => SetValue(DoubleClickProperty, value);
        }

        public ICommand FocusLost
        {
            get => (ICommand)GetValue(FocusLostProperty);
            set => SetValue(FocusLostProperty, value);
        }

        public bool IsValidColumnName { get; set; }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.Key != Key.Enter && e.Key != Key.Escape)
                return;

            // This is null when the text box text is not data-bound, hence the null-conditional
            // calls below.
            var commonBinding = ColumnNameTextBox.GetBindingExpression(TextBox.TextProperty);

            if (e.Key == Key.Enter)
            {
                commonBinding?.UpdateSource();
                e.Handled = true;
                FocusLostInvoke(ColumnNameTextBox);
            }

            // After Enter the method has already committed, so this check ends it there and only
            // Escape reaches the rollback.
            if (e.Key != Key.Escape)
                return;
            commonBinding?.UpdateTarget();
            e.Handled = true;
            FocusLostInvoke(ColumnNameTextBox);
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks that start on an image or button inside the column are left to those
            // controls.
            if (e.OriginalSource is Image or Button)
                return;

            if (e.ChangedButton != MouseButton.Left)
                return;
            // The view itself, not the original click source, is passed as the command parameter.
            if (DoubleClick?.CanExecute(sender) == true)
                DoubleClick?.Execute(sender);
        }

        private void TextElement_OnLostFocus(object sender, RoutedEventArgs e)
        {
            FocusLostInvoke(sender);
        }

        private void FocusLostInvoke(object sender)
        {
            if (FocusLost?.CanExecute(sender) == true)
                FocusLost?.Execute(sender);
        }

        private void TextElement_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // It acts only when a text box becomes visible, and hiding a text box does nothing.
            if (!(sender is TextBox txtBox) || !txtBox.IsVisible)
                return;

            // BUG: We dispatch setting the focus because the tooltip steals the focus again after focusing once;
            // just one click changes the focus to the textbox and another focus changed forces it to trigger 
            // the FocusChange tooltip event and show the preview popup
            Dispatcher.InvokeAsync(() =>
            {
                FocusManager.SetFocusedElement(this.GetParent<Window>(), txtBox);
                txtBox.SelectAll();
            }, DispatcherPriority.Input);
        }

        private void ToolTipOpenedHandler(object sender, RoutedEventArgs e)
        {
            var tooltip = (ToolTip)sender;
            var target = tooltip.PlacementTarget;
            // The target's vertical midpoint is mapped into tooltip coordinates. A negative X
            // means the target lies left of the tooltip, so the arrow scale stays 1; otherwise -1
            // mirrors the arrow. Y becomes the arrow's vertical position inside the tooltip.
            var toolTipTransform = target.TranslatePoint(new Point(0, target.RenderSize.Height / 2), tooltip);

            var scaleX = toolTipTransform.X < 0 ?  1 : -1;
            var offsetY = toolTipTransform.Y;
            ExtractDataColumnPreview.SetupArrow(scaleX, offsetY);
        }

        private CustomPopupPlacement[] PositionTooltip(Size popupSize, Size targetSize, Point offset)
        {
            // Two placements are offered in order, both 20 px above the target's top. For a 100 px
            // target and 200 px popup they are (120, -20) to the right and (-220, -20) to the
            // left, and WPF falls back to the second when the first does not fit on screen.
            const int offsetXpx = 20;
            return new[]
            {
                new CustomPopupPlacement(new Point(targetSize.Width + offsetXpx, -offsetXpx), PopupPrimaryAxis.Horizontal),
                new CustomPopupPlacement(new Point(-popupSize.Width - offsetXpx, -offsetXpx), PopupPrimaryAxis.Horizontal)
            };
        }
    }
}
