/*
 * Code-behind that loads the matching XAML markup for the image designer.
 */
using System.Windows;

using UiPath.UIAutomationNext.Enums;

namespace UiPath.Core.Activities.Design
{
    public partial class OnImageDesigner
    {
        public OnImageDesigner()
        {
            InitializeComponent();
        }
    }
}
