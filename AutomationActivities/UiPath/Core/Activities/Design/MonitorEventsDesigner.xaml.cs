/*
 * Designer code-behind whose only work is building its XAML-defined layout.
 */
using System.Activities.Presentation.Model;
using System.Windows;
using System.Windows.Controls;

namespace UiPath.Core.Activities.Design
{
    public partial class MonitorEventsDesigner
    {
        public MonitorEventsDesigner()
        {
            InitializeComponent();
        }
    }
}
