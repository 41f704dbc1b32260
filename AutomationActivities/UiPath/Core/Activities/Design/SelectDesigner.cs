/*
 * Code-behind for the select activity designer; it loads its XAML and binds to its own properties.
 */
using UiPath.UIAutomationNext.Activities.Design.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Activities.Presentation.View;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for SelectDesigner.xaml.
    /// </summary>
    public partial class SelectDesigner
    {
        public SelectDesigner()
        {
            this.InitializeComponent();
            // With the designer itself as DataContext, bindings in its XAML resolve against this
            // control's own properties.
            this.DataContext = this;
        }
    }
}
