using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData
{
    /// <summary>
    /// Interaction logic for ExtractDataColumnPreview.xaml
    /// </summary>
    internal partial class ExtractDataColumnPreview : UserControl
    {
        public ExtractDataColumnPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setup arrow geometry
        /// </summary>
        /// <param name="scaleX">Orientation: <see cref="int"/> +1 for Left, -1 for Right</param>
        /// <param name="offsetY">Coordinete on Y Axis</param>
        public void SetupArrow(int scaleX, double offsetY)
        {
            //Note: This data represents the Line geometry and it is used to resacle path on X axis and position it on Y axis.
            var g = Geometry.Parse("M 8 0 L 8 16 0 8").Clone();
            // The arrow is 8 wide and 16 tall. Mirroring maps it to x from -8 to 0, and the shift
            // by width-2 moves it onto the right edge.
            var offsetX = (scaleX < 0) ? ExtractDataColumnPreviewPopup.ActualWidth - 2 : 0;
            // The arrow is centred on offsetY (minus 8), but capped so its bottom stays 4px above
            // the popup's bottom. For example, height 100 and offsetY 120 give min(112, 80) = 80.
            var offsetYClamp = Math.Min(offsetY - g.Bounds.Height / 2, ExtractDataColumnPreviewPopup.ActualHeight - g.Bounds.Height -4);

            var transform = new TransformGroup();
            transform.Children.Add(new ScaleTransform(scaleX, 1));
            transform.Children.Add(new TranslateTransform(offsetX, offsetYClamp));
            g.Transform = transform;
            ArrowPath.Data = g;
        }
    }
}
