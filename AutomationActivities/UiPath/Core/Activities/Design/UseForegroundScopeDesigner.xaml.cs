/*
 * Activity designer whose constructor only loads its XAML layout; no event handlers or state are
 * defined in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for UseForegroundScopeDesigner.xaml
    /// </summary>
    public partial class UseForegroundScopeDesigner : System.Activities.Presentation.ActivityDesigner
    {
        public UseForegroundScopeDesigner()
        {
            InitializeComponent();
        }
    }
}
