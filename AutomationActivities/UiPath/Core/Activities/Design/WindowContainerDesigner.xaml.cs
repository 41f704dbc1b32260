/*
 * Code-behind for the window container designer; its constructor only loads the matching XAML
 * markup, so any layout or behaviour comes from that markup.
 */
using System.Activities.Statements;
using System.Activities.Presentation.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.ComponentModel.Design;
using UiPath.UIAutomationNext.Enums;
using System.Runtime.Versioning;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for WindowContainerDesigner.xaml
    /// </summary>
    public partial class WindowContainerDesigner
    {
        public WindowContainerDesigner()
        {
            InitializeComponent();
        }
    }
}
