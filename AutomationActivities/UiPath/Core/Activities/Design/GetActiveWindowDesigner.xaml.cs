/*
 * Code-behind for the active-window designer; the constructor loads the matching XAML markup,
 * which defines the designer's look and layout.
 */
using System.Activities.Statements;
using System.Activities.Presentation.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.ComponentModel.Design;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for GetActiveWindowDesigner.xaml
    /// </summary>
    public partial class GetActiveWindowDesigner
    {
        public GetActiveWindowDesigner()
        {
            InitializeComponent();
        }
    }
}
