/*
 * Plain activity designer whose constructor only loads its XAML layout; no logic lives in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for GenericDesigner.xaml
    /// </summary>
    public partial class GenericDesigner : System.Activities.Presentation.ActivityDesigner
    {
        public GenericDesigner()
        {
            InitializeComponent();
        }
    }
}
