using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.SyntaxEditor.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.SyntaxEditor
{
    /// <summary>
    /// State of a syntax editor control: its text and options; selection requests go to the control
    /// that shows it.
    /// </summary>
    internal class SyntaxEditorViewModel : BaseViewModel, ISyntaxEditorViewModel
    {
        private readonly ISyntaxEditorControl _control;
        private SyntaxEditorType _editorType;
        private string _text;
        private bool _isReadOnly;
        private bool _wordWrap;
        private bool _enableSelection = true;
        private bool _acceptsTab = true;
        private bool _acceptsMultiline = true;

        public SyntaxEditorViewModel(ISyntaxEditorControl control)
        {
            _control = control;
        }

        public SyntaxEditorType EditorType
        {
            get => _editorType;
            set => SetIfChanged(value, ref _editorType);
        }

        public double Padding => 4;

        public string Text
        {
            get => _text;
            set => SetIfChanged(value, ref _text);
        }

        public string SelectedText => _control.SelectedText;

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetIfChanged(value, ref _isReadOnly);
        }

        public bool WordWrap
        {
            get => _wordWrap;
            set => SetIfChanged(value, ref _wordWrap);
        }

        public bool EnableSelection
        {
            get => _enableSelection;
            set => SetIfChanged(value, ref _enableSelection);
        }

        public bool AcceptsTab
        {
            get => _acceptsTab;
            set => SetIfChanged(value, ref _acceptsTab);
        }

        public bool AcceptsMultiline
        {
            get => _acceptsMultiline;
            set => SetIfChanged(value, ref _acceptsMultiline);
        }

        public void ClearSelection() => _control.ClearSelection();

        public void ReplaceSelectedText(string text) => _control.ReplaceSelectedText(text);

        public string PreviewReplaceSelectedText(string text) => _control.PreviewReplaceSelectedText(text);

        public void EnsureCaretVisibility() => _control.EnsureCaretVisibility();

        public Rect GetSelectedTextBounds() => _control.GetSelectedTextBounds();
    }
}
