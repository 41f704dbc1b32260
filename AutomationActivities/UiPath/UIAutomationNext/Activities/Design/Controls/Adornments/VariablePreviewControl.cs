using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Controls.Adornments
{
    /// <summary>
    /// The chips of one collapsed range of the editor's text, side by side, one per variable of the
    /// tag it is bound to.
    /// </summary>
    internal class VariablePreviewControl : ItemsControl, IVariablePreviewControl
    {
        public VariablePreviewControl(IEditorView view)
        {
            View = view;
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(StackPanel)));
            ItemsPanel.VisualTree.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            DataContextChanged += (_, _) => ItemsSource = (DataContext as VariablePreviewTag)?.Variables;
        }

        public IEditorView View { get; }

        /// <summary>
        /// The chip's place in this control: after the chips before it, each with its margins.
        /// </summary>
        public Rect GetBounds(IVariablePreviewViewModel variable)
        {
            var variables = (DataContext as VariablePreviewTag)?.Variables?.ToList();
            var index = variables?.IndexOf(variable) ?? -1;
            if (index < 0)
            {
                return Rect.Empty;
            }

            var left = variables.Take(index).Sum(v => v.Width + 2 * VariablePreviewTag.VariablesSpacing) + VariablePreviewTag.VariablesSpacing;
            return new Rect(left, VariablePreviewTag.HeightSpacing, variable.Width, variable.Height);
        }

        public void EnsureVisibility(IVariablePreviewViewModel variable)
        {
            var bounds = GetBounds(variable);
            if (!bounds.IsEmpty)
            {
                BringIntoView(bounds);
            }
        }
    }
}
