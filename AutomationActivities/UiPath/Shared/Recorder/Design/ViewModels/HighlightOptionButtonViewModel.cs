using System.Windows.Input;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>One button of a highlight's options.</summary>
    internal class HighlightOptionButtonViewModel : BaseViewModel, IHighlightOptionButtonViewModel
    {
        private bool _isFirst;
        private bool _isLast;

        public HighlightOptionButtonViewModel(string id, string text, ICommand command, bool isDanger = false, HighlightOptionButtonIcon icon = null, HighlightOptionButtonIcon hoverIcon = null)
        {
            Id = id;
            Text = text;
            Command = command;
            IsDanger = isDanger;
            Icon = icon;
            // Without a hover icon, the normal icon is also shown on hover.
            HoverIcon = hoverIcon ?? icon;
        }

        /// <summary>
        /// Id stays settable, while Text, Command and the icons are fixed at construction.
        /// </summary>
        public string Id { get; set; }

        public ICommand Command { get; }

        public bool IsFirst
        {
            get => _isFirst;
            set => SetIfChanged(ref _isFirst, value);
        }

        public bool IsLast
        {
            get => _isLast;
            set => SetIfChanged(ref _isLast, value);
        }

        public bool IsHighlighted => false;

        public bool IsDanger { get; }

        public bool HasIcon => Icon != null;

        public string Tooltip { get; set; }

        public HighlightOptionButtonIcon Icon { get; }

        public HighlightOptionButtonIcon HoverIcon { get; }

        public string Text { get; }
    }
}
