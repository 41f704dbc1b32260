using System.Windows.Controls;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Controls
{
    /// <summary>
    /// The view of the selection screen's element editor: the selectors and the fuzzy accuracy of
    /// the shown element, and an apply button unless the host applies the edits.
    /// </summary>
    internal partial class SelectionEditorControl : UserControl, ISelectionControl
    {
        public SelectionEditorControl(SelectionEditorViewModel viewModel)
        {
            viewModel.Control = this;
            DataContext = viewModel;

            InitializeComponent();

            ScopeLabel.Text = UiPath_UIAutomationNext.PropertyScopeSelector;
            SelectorLabel.Text = UiPath_UIAutomationNext.StrictMatchDisplayName;
            FuzzySelectorLabel.Text = UiPath_UIAutomationNext.FuzzySelector;
            AccuracyLabel.Text = UiPath_UIAutomationNext.TargetWindowAccuracy;
            ApplyButton.Content = UiPath_UIAutomationNext.Apply;
            // The editor outlives the window that shows it, and a view has one parent: a closed
            // window lets the view go, for the next window to show it.
            Unloaded += (_, _) =>
            {
                if (Parent is ContentControl host)
                {
                    host.Content = null;
                }
            };
        }
    }
}
