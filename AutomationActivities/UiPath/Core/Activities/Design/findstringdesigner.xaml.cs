/*
 * Code-behind for a designer that only loads its XAML layout.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace UiPath.Core.Activities.Design;

public partial class FindStringDesigner
{

    public FindStringDesigner()
    {
        InitializeComponent();
    }
}
