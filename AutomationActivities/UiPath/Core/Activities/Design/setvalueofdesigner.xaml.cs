/*
 * Code-behind for a set-value designer that only loads its XAML layout.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace UiPath.Core.Activities.Design;

public partial class SetValueOfDesigner
{

    public SetValueOfDesigner()
    {
        InitializeComponent();
    }
}
