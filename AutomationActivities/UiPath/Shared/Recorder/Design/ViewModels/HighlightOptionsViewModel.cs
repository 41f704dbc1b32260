using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// The options shown on a selected element's highlight: add an anchor to a target, edit it or
    /// delete it, as the configuration allows. A button tells which option was clicked.
    /// </summary>
    internal class HighlightOptionsViewModel : BaseViewModel, IHighlightOptionsViewModel
    {
        private IHighlightControlViewModel _highlight;
        /// <summary>
        /// Starts empty rather than null, so bindings can enumerate before any highlight is set.
        /// </summary>
        private IEnumerable<IHighlightOptionButtonViewModel> _buttons = Enumerable.Empty<IHighlightOptionButtonViewModel>();

        public event EventHandler<HighlightOptionType> Clicked;

        public event EventHandler VisibilityChanged;

        public IHighlightOptionsWindow Window { get; set; }

        public IHighlightOptionsConfiguration Configuration { get; set; }

        public IIdleSelectionOptionsConfiguration IdleConfiguration { get; set; }

        public ISelectionOptions SelectionOptions { get; set; }

        public IHighlightControlViewModel Highlight
        {
            get => _highlight;
            set
            {
                if (SetIfChanged(ref _highlight, value))
                {
                    // The buttons are rebuilt for each new highlight, and null clears them.
                    // VisibilityChanged is raised after they are replaced, since IsVisible depends
                    // on the highlight.
                    HighlightOptionButtons = value == null ? Enumerable.Empty<IHighlightOptionButtonViewModel>() : CreateButtons(value);
                    VisibilityChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public IEnumerable<IHighlightOptionButtonViewModel> HighlightOptionButtons
        {
            get => _buttons;
            private set => SetIfChanged(ref _buttons, value);
        }

        /// <summary>
        /// Visible only while the window shows and a highlight is set. No window counts as hidden.
        /// </summary>
        public bool IsVisible => Window?.IsVisible == true && _highlight != null;

        public void Close()
        {
            // Clearing Highlight first empties the buttons and raises VisibilityChanged before the
            // window closes.
            Highlight = null;
            Window?.Close();
        }

        public void MouseDown(MouseInputEventArgs args)
        {
        }

        public void MouseUp(MouseInputEventArgs args)
        {
            Window?.Click(args);
        }

        private IEnumerable<IHighlightOptionButtonViewModel> CreateButtons(IHighlightControlViewModel highlight)
        {
            var buttons = new List<IHighlightOptionButtonViewModel>();
            // Add anchor needs a target and anchors enabled in Configuration, and must not be
            // turned off in SelectionOptions. A null SelectionOptions allows it; a null
            // Configuration does not.
            if (highlight.IsTarget && Configuration?.EnableAnchors == true && SelectionOptions?.EnableAddAnchor != false)
            {
                buttons.Add(Button(HighlightOptionType.AddAnchor));
            }

            if (Configuration?.EnableEdit == true)
            {
                buttons.Add(Button(HighlightOptionType.Edit));
            }

            // Delete is always added, so the list always has at least one button for First and
            // Last. A lone Delete is both first and last.
            buttons.Add(Button(HighlightOptionType.Delete, isDanger: true));
            buttons.First().IsFirst = true;
            buttons.Last().IsLast = true;
            return buttons;
        }

        private IHighlightOptionButtonViewModel Button(HighlightOptionType option, bool isDanger = false)
        {
            // The option name serves as both Id and Text. The command raises Clicked with that
            // option.
            return new HighlightOptionButtonViewModel(option.ToString(), option.ToString(), new Command<object>(_ => Clicked?.Invoke(this, option)), isDanger);
        }
    }
}
