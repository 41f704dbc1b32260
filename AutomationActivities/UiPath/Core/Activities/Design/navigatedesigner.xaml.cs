/*
 * Code-behind for a navigation designer that only loads its XAML layout.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace UiPath.Core.Activities.Design;

public partial class NavigateDesigner
{

    public NavigateDesigner()
    {
        InitializeComponent();
    }
}
