/*
 * Plain data holder pairing a command with an icon string and tooltip text.
 */
using System.Windows.Input;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal class HighlightOption
    {
        public ICommand Command { get; set; }
        public string Icon { get; set; }
        public string Tooltip { get; set; }
    }
}
