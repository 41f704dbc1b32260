/*
 * Code-behind for the click trigger designer; all layout and behavior come from the XAML loaded by
 * InitializeComponent.
 */
using System.Activities.Presentation.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for ClickTriggerDesigner.xaml.
    /// </summary>
    public partial class ClickTriggerDesigner
    {   
        public ClickTriggerDesigner()
        {
            this.InitializeComponent();
        }
    }
}
