/*
 * Designer code-behind for the screenshot click trigger; it only loads its XAML layout.
 */
using System.Windows;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for ClickScreenshotTriggerDesigner.xaml.
    /// </summary>
    public partial class ClickScreenshotTriggerDesigner
    {
        public ClickScreenshotTriggerDesigner()
        {
            this.InitializeComponent();

        }
    }
}
