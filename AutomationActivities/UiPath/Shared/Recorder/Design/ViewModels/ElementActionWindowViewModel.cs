/*
 * Holds the state of the element action window: the hosted selection control, a back-reference to
 * the window, and a SizeChanged event that passes the window's new size on to subscribers.
 */
using System.Windows;
using System.Drawing;

using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    internal class ElementActionWindowViewModel : BaseViewModel, IElementActionWindowViewModel
    {
        public event System.EventHandler<WindowSizeChangedEventArgs> SizeChanged;

        public IWindow Window { get; set; }

        private ISelectionControl _content;

        public ISelectionControl Content
        {
            get { return _content; }
            set { this.SetIfChanged(ref _content, value); }

        }

        /// <summary>
        /// Window must be assigned first, as the ElementActionWindow constructor does; before that,
        /// reading this throws.
        /// </summary>
        public bool IsVisible => Window.IsVisible;

        public void OnSizeChanged(SizeF size)
        {
            SizeChanged?.Invoke(this, new WindowSizeChangedEventArgs(size));
        }
    }
}
