/*
 * Code-behind for the element state change trigger designer; InitializeComponent loads its XAML
 * and nothing else is set up.
 */
using System.Activities.Presentation.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for ElementStateChangeTriggerDesigner.xaml
    /// </summary>
    internal partial class ElementStateChangeTriggerDesigner
    {
        public ElementStateChangeTriggerDesigner()
        {
            this.InitializeComponent();
        }
    }
}
