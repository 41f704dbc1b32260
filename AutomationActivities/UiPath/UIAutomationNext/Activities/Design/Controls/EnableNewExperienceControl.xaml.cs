/*
 * Code-behind for a WPF user control whose content is defined in XAML markup.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    internal partial class EnableNewExperienceControl : UserControl
    {
        public EnableNewExperienceControl()
        {
            // Loads the XAML-defined content, so its named elements exist after this call.
            InitializeComponent();
        }
    }
}
