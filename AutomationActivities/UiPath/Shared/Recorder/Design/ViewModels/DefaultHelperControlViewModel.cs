/*
 * View model behind the default selection helper. It turns keyboard input and button clicks into
 * Stop, Cancel or Pause calls on the injected selection actions. KeyPress maps Escape to cancel,
 * Enter to stop and F2 to a three-second timed pause. It does nothing when the key was already
 * handled or selection is not interactive. The button methods Pause, Cancel and Stop make the same
 * calls without those checks. Mouse clicks and non-interactive key presses are ignored.
 */
using System;
using System.Windows.Input;

using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    internal class DefaultHelperControlViewModel : BaseViewModel, IDefaultHelperControlViewModel
    {
        private readonly ISelectionInteraction _selectionInteraction;
        private readonly ISelectionActions _selectionActions;

        /// <summary>
        /// Shared by the F2 shortcut and the Pause button, so both pause for the same three
        /// seconds.
        /// </summary>
        private static readonly TimeSpan DefaultPauseDuration = TimeSpan.FromSeconds(3);

        public DefaultHelperControlViewModel(ISelectionInteraction selectionInteraction, ISelectionActions selectionActions)
        {
            _selectionInteraction = selectionInteraction ?? throw new ArgumentNullException(nameof(selectionInteraction));
            _selectionActions = selectionActions ?? throw new ArgumentNullException(nameof(selectionActions));
        }

        public bool AllowEmptySelection { get; set; }

        public ISelectionOptions SelectionOptions { get; set; }

        public ISelectionControl Control { get; set; }

        /// <summary>
        /// The helper gets its mouse input from the overlay, like the other helpers.
        /// </summary>
        public bool IsSimulated => true;

        public System.Drawing.RectangleF Area { get; set; }

        public Key PauseShortcutKey => Key.F2;

        public void KeyPress(KeyboardInputEventArgs args)
        {
            if (args.Handled || !_selectionInteraction.IsInteractive)
            {
                return;
            }

            if (args.Key == Key.Escape)
            {
                _selectionActions.Cancel();
            }
            else if (args.Key == Key.Enter)
            {
                _selectionActions.Stop();
            }
            else if (args.Key == PauseShortcutKey)
            {
                _selectionActions.Pause(Main.PauseOptions.WithTimer(DefaultPauseDuration));
            }
            else
            {
                // Any other key leaves Handled untouched, so later handlers still see it.
                return;
            }

            // Marking the key handled stops other listeners from acting a second time on the same
            // Escape, Enter or F2.
            args.Handled = true;
        }

        public void KeyPressNonInteractive(KeyboardInputEventArgs args)
        {
        }

        public void MouseClick(MouseInputEventArgs args)
        {
        }

        public void Pause()
        {
            _selectionActions.Pause(Main.PauseOptions.WithTimer(DefaultPauseDuration));
        }

        public void Cancel()
        {
            _selectionActions.Cancel();
        }

        public void Stop()
        {
            _selectionActions.Stop();
        }
    }
}
