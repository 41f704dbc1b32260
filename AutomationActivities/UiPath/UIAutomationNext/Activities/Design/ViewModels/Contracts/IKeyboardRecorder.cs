/*
 * Declares a recorder that is fed separate KeyDown and KeyUp calls with WPF Key values. It exposes
 * the captured shortcuts as an ObservableCollection that bound views can watch.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    internal interface IKeyboardRecorder
    {
        void KeyDown(System.Windows.Input.Key key);
        void KeyUp(System.Windows.Input.Key key);
        void Restart();
        bool IsRecording { get; }
        ObservableCollection<ShortcutInfo> HotkeySequence { get; }
    }
}
