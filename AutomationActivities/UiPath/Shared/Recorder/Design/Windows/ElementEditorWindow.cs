using System.Windows;
using UiPath.Shared.Recorder.Design.ViewModels;
using KeyboardInputEventArgs = UiPath.Shared.Recorder.Contracts.KeyboardInputEventArgs;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>The window that shows the selection editor under the helper.</summary>
    internal class ElementEditorWindow : Window, Contracts.IWindow
    {
        public ElementEditorWindow(ElementEditorWindowViewModel viewModel)
        {
            viewModel.Window = this;
            // Both the window's view model and the editor's view model get this window.
            viewModel.EditorViewModel.Window = this;
            DataContext = viewModel;
            WindowStyle = WindowStyle.ToolWindow;
            // Only the height follows the content; the width stays as set.
            SizeToContent = SizeToContent.Height;
            ShowInTaskbar = false;
            Topmost = true;
            Content = viewModel.EditorViewModel.Control as UIElement;
            MouseEnter += (s, e) => viewModel.OnMouseEnter();
            // KeyUp bubbles, so a key a child control marks as handled never reaches the view
            // model.
            KeyUp += (s, e) => viewModel.OnKeyPress(new KeyboardInputEventArgs(e.Key, e.KeyboardDevice.Modifiers));
        }
    }
}
