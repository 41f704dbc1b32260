/*
 * Code-behind for a user control that only loads its XAML layout and holds no logic of its own.
 */
using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData
{
    /// <summary>
    /// Interaction logic for DataNextLinkView.xaml
    /// </summary>
    internal partial class DataNextLinkView : UserControl
    {
        public DataNextLinkView()
        {
            InitializeComponent();
        }
    }
}
