/*
 * Shows code text read-only in a JSON syntax editor, with selection enabled and word wrap off,
 * inside a dialog bound to an activity's model item and editing context.
 */
using System.Activities.Presentation;
using System.Activities.Presentation.Model;

namespace UiPath.Core.Activities.Design
{
    public partial class CodeDisplayDialog : WorkflowElementDialog
    {
        public CodeDisplayDialog(ModelItem ownerActivity,  string code)
        {
            ModelItem = ownerActivity;
            // ownerActivity must not be null, since its editing context is read here.
            Context = ownerActivity.GetEditingContext();

            InitializeComponent();
            InitializeEditor(code);
        }

        private void InitializeEditor(string code)
        {
            RefEditor.ViewModel.EditorType = UiPath.UIAutomationNext.Activities.Design.ViewModels.SyntaxEditor.SyntaxEditorType.JSON;
            RefEditor.ViewModel.IsReadOnly = true;
            RefEditor.ViewModel.Text = code;
            RefEditor.ViewModel.WordWrap = false;
            RefEditor.ViewModel.EnableSelection = true;
        }
    }
}
