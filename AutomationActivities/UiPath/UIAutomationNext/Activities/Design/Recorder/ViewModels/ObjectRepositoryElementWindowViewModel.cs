using UiPath.Shared.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Controls.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels
{
    /// <summary>
    /// The simulated window of the object picker: the selection screen hands it the mouse-up and
    /// key-up input over it, which go to its object selector; it is not dragged.
    /// </summary>
    internal class ObjectRepositoryElementWindowViewModel : ElementActionWindowViewModel, IObjectRepositoryElementWindowViewModel
    {
        IObjectSelectorControl IObjectRepositoryElementWindowViewModel.Content
        {
            get => Content as IObjectSelectorControl;
            set => Content = value;
        }

        public bool IsDragging => false;

        public void MouseDown(MouseInputEventArgs args, bool isMouseOverTitleBar = false)
        {
        }

        public void MouseUp(MouseInputEventArgs args) => (Content as IObjectSelectorControl)?.OnMouseUp(args);

        public void KeyDown(KeyboardInputEventArgs args)
        {
        }

        public void KeyUp(KeyboardInputEventArgs args) => (Content as IObjectSelectorControl)?.OnKeyUp(args);
    }
}
