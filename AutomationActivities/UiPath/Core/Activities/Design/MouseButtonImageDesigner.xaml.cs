/*
 * Internal activity designer whose constructor only loads its XAML layout; no event handling or
 * state in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for MouseButtonImageDesigner.xaml
    /// </summary>
    internal partial class MouseButtonImageDesigner : System.Activities.Presentation.ActivityDesigner
    {
        public MouseButtonImageDesigner()
        {
            InitializeComponent();
        }
    }
}
