using System;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>The window of the selection editor, which tells when the mouse enters it and which keys it gets.</summary>
    internal class ElementEditorWindowViewModel : BaseViewModel, IElementEditorWindowViewModel
    {
        public ElementEditorWindowViewModel(ISelectionEditorViewModel editorViewModel)
        {
            EditorViewModel = editorViewModel;
        }

        public event EventHandler MouseEnter;

        public event EventHandler<KeyboardInputEventArgs> KeyPressed;

        public ISelectionEditorViewModel EditorViewModel { get; }

        public IWindow Window { get; set; }

        public void OnMouseEnter()
        {
            // With no subscriber nothing happens. The null-conditional reads the delegate once, so
            // a handler removed meanwhile does not throw.
            MouseEnter?.Invoke(this, EventArgs.Empty);
        }

        public void OnKeyPress(KeyboardInputEventArgs args)
        {
            // The same args object reaches every subscriber, so a handler that sets Handled is
            // seen by the caller.
            KeyPressed?.Invoke(this, args);
        }
    }
}
