/*
 * Mirrors the selection window's state into a web view over a communication channel. It listens to
 * its own highlights, offset point, region selection and drawing area, and to a selection window
 * manager attached through ConnectSelection. On each relevant change it sends a command carrying
 * the new state to the page. EnsureControlInitializedAsync must run once Control is set: it waits
 * for the page, attaches the local listeners, sends the start command, then sends highlights and
 * the drawing area. Reset detaches everything, including the manager, resets the base and
 * reattaches only the local listeners, so the manager has to be connected again.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels
{
    using Extensions;
    using Shared.PlatformWeb.Controls;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Selection window view model whose highlight, offset point, region and drawing area state is
    /// rendered by a web page.
    /// </summary>
    internal class WebViewSelectionWindowViewModel : SelectionWindowViewModel, IWebViewSelectionWindowViewModel
    {
        private readonly IWebLocalizationService _localizationService;
        private readonly ICommunicationChannel _communicationChannel;
        private readonly ITaggedLogger _logger;
        /// <summary>
        /// Set by ConnectSelection and cleared by Disconnect; while it is null, highlight updates
        /// are skipped.
        /// </summary>
        private ISelectionWindowManager _selectionWindowManager;
        /// <summary>
        /// True between a sent start-region command and its end command, so each start is followed
        /// by at most one end.
        /// </summary>
        private bool _isRegionSelectionStarted;
        public WebViewSelectionWindowViewModel(ICommunicationChannel communicationChannel, ITaggedLoggerFactory factory)
        {
            _communicationChannel = communicationChannel;
            _localizationService = new WebLocalizationService();
            // The logger is created under this class's name and handed to the offset point control
            // in Initialize.
            factory.TryCreate(nameof(WebViewSelectionWindowViewModel), out _logger);
            // Local listeners are not attached here; they are attached later by
            // EnsureControlInitializedAsync through Connect.
            Initialize();
        }

        public ICommunicationChannel CommunicationChannel => _communicationChannel;

        public ISelectionControl Control { get; set; }

        public async Task EnsureControlInitializedAsync(IVariablesProvider variablesProvider)
        {
            try
            {
                // Without an async-initialized control, no listeners are attached and no commands
                // are sent.
                if (!(Control is IAsyncInitialized control)) return;
                await control.WaitForInitializationAsync();
                // Listeners are attached only after the page is ready, so changes made before that
                // send nothing.
                Connect();

                // The start command carries localization and variables; the highlight and drawing
                // area updates are sent after it.
                _communicationChannel.Send(GetStartSelectionCommand(variablesProvider));
                UpdateHighlights();
                UpdateDrawingArea();
            }
            catch (Exception ex)
            {
                ex.Trace();
            }
        }

        public override void Reset()
        {
            // Listeners are removed before the base reset so they come off the current objects;
            // Connect then attaches to the objects as they are after the reset.
            Disconnect();
            base.Reset();
            Initialize();
            Connect();
        }

        /// <summary>
        /// The four state events share OnSelectionChanged, which resends highlights, while region
        /// and click events drive the region drag commands; every call adds handlers, and only
        /// Disconnect removes them.
        /// </summary>
        public void ConnectSelection(ISelectionWindowManager selectionWindowManager)
        {
            _selectionWindowManager = selectionWindowManager;
            _selectionWindowManager.SelectionStateChanged += OnSelectionChanged;
            _selectionWindowManager.SelectionModeChanged += OnSelectionChanged;
            _selectionWindowManager.SelectionMousePassthroughModeChanged += OnSelectionChanged;
            _selectionWindowManager.HighlightSelectedChanged += OnSelectionChanged;
            _selectionWindowManager.RegionSelectionChanged += OnRegionSelectionChanged;
            _selectionWindowManager.MouseClick += OnSelectionMouseClick;
        }

        private void Connect()
        {
            AllHighlights.CollectionChanged += OnHighlightsCollectionChanged;
            // Highlights that already exist are hooked here; ones added later are hooked in
            // OnHighlightsCollectionChanged.
            AllHighlights.ForEach(h => h.PropertyChanged += OnHighlightPropertyChanged);
            PropertyChanged += OnPropertyChanged;
            OffsetPoint.PropertyChanged += OnOffsetPointPropertyChanged;
            RegionSelection.PropertyChanged += OnRegionSelectionPropertyChanged;
        }

        private void Disconnect()
        {
            AllHighlights.CollectionChanged -= OnHighlightsCollectionChanged;
            AllHighlights.ForEach(h => h.PropertyChanged -= OnHighlightPropertyChanged);
            PropertyChanged -= OnPropertyChanged;
            OffsetPoint.PropertyChanged -= OnOffsetPointPropertyChanged;
            RegionSelection.PropertyChanged -= OnRegionSelectionPropertyChanged;
            // With no manager connected, only the local listeners are removed.
            if (_selectionWindowManager == null) return;

            _selectionWindowManager.SelectionStateChanged -= OnSelectionChanged;
            _selectionWindowManager.SelectionModeChanged -= OnSelectionChanged;
            _selectionWindowManager.SelectionMousePassthroughModeChanged -= OnSelectionChanged;
            _selectionWindowManager.HighlightSelectedChanged -= OnSelectionChanged;
            _selectionWindowManager.RegionSelectionChanged -= OnRegionSelectionChanged;
            _selectionWindowManager.MouseClick -= OnSelectionMouseClick;
            // Clearing the manager turns UpdateHighlights into a no-op until ConnectSelection runs
            // again.
            _selectionWindowManager = null;
        }

        private void Initialize()
        {
            _isRegionSelectionStarted = false;
            // Each Initialize, including the one in Reset, gives the offset point a new web
            // control bound to the same channel.
            OffsetPoint.Control = new WebOffsetPointViewControl(OffsetPoint, _communicationChannel, _logger);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DrawingArea))
                UpdateDrawingArea();
        }

        private void OnOffsetPointPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Starting and ending a drag map to separate commands, while moving the origin or
                // toggling delete visibility only needs a highlight refresh.
                case nameof(OffsetPoint.IsDragging):
                    UpdateOffsetPointDragEvent();
                    break;
                case nameof(OffsetPoint.From):
                case nameof(OffsetPoint.IsDeleteVisible):
                    UpdateHighlights();
                    break;
            }
        }

        private void OnHighlightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only these visual properties cause a resend; other property changes are ignored.
                case nameof(IHighlightControlViewModel.IsMouseOver):
                case nameof(IHighlightControlViewModel.IsAnchoringVisible):
                case nameof(IHighlightControlViewModel.IsSelected):
                case nameof(IHighlightBaseViewModel.IsVisible):
                case nameof(IHighlightBaseViewModel.IsEnabled):
                case nameof(IHighlightControlViewModel.IsResizeVisible):
                    UpdateHighlights();
                    break;
            }
        }

        private void OnHighlightsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Added highlights are hooked and removed ones unhooked so item changes keep being
            // tracked; other actions, such as Reset, leave subscriptions as they are but still
            // resend.
            if (e.Action == NotifyCollectionChangedAction.Add)
                e.NewItems?.OfType<IHighlightBaseViewModel>().ForEach(h =>
                {
                    h.PropertyChanged += OnHighlightPropertyChanged;
                });
            else if (e.Action == NotifyCollectionChangedAction.Remove)
                e.OldItems?.OfType<IHighlightBaseViewModel>().ForEach(h =>
                {
                    h.PropertyChanged -= OnHighlightPropertyChanged;
                });

            UpdateHighlights();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            UpdateHighlights();
        }

        private void OnRegionSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change in the region's visibility is sent to the page.
            if (e.PropertyName == nameof(CombinedArea.IsVisible))
                UpdateRegionSelectionEvent();
        }

        private void OnRegionSelectionChanged(object sender, RegionSelectionChangedEventArgs e)
        {
            // A valid region starts the drag on the page, and an invalid one ends it.
            UpdateRegionSelectionDragEvent(e.IsValid);
        }

        private void OnSelectionMouseClick(object sender, MouseInputEventArgs e)
        {
            // A click during an active region drag ends that drag.
            if (_isRegionSelectionStarted)
                UpdateRegionSelectionDragEvent(false);
        }

        private void UpdateDrawingArea()
        {
            var command = GetDrawingAreaCommand();
            if (command != null)
                _communicationChannel.Send(command);
        }

        private void UpdateOffsetPointDragEvent()
        {
            if (OffsetPoint.IsDragging)
                _communicationChannel.Send(new StartOffsetPointDragCommand());
            else
                _communicationChannel.Send(new EndOffsetPointDragCommand());
        }

        private void UpdateRegionSelectionDragEvent(bool startSelection)
        {
            // For example, a start while already started returns without resending, and an end
            // while not started sends nothing but still stores false.
            if (startSelection)
            {
                if (_isRegionSelectionStarted)
                    return;
                _communicationChannel.Send(new StartRegionSelectionCommand());
            }
            else
            {
                if (_isRegionSelectionStarted)
                    _communicationChannel.Send(new EndRegionSelectionCommand());
            }

            _isRegionSelectionStarted = startSelection;
        }

        private void UpdateRegionSelectionEvent()
        {
            _communicationChannel.Send(new UpdateRegionSelectionCommand
            {
                IsVisible = RegionSelection.IsVisible
            });
        }

        private void UpdateHighlights()
        {
            // Nothing is sent until a manager with selection options is connected.
            if (_selectionWindowManager?.SelectionOptions == null)
                return;

            var state = _selectionWindowManager.GetSelectionState();
            var mode = _selectionWindowManager.SelectionMode;
            // The hover flag is true only for the Hoverable passthrough mode.
            var isHoverable = _selectionWindowManager.MousePassthroughMode == SelectionMousePassthroughMode.Hoverable;

            _communicationChannel.Send(GetHighlightsCommand(mode, state, isHoverable));
        }

        private StartSelectionCommand GetStartSelectionCommand(IVariablesProvider variablesProvider)
        {
            // The command targets the web view helper window and asks for the highlights screen,
            // with localized selection strings and the selectable variables.
            return new StartSelectionCommand(_localizationService.GetSelectionLocalizationData(), variablesProvider.GetSelectableVariables())
            {
                HelperHost = WebSelectionHelperHost.WebViewHelperWindow,
                SelectionType = SelectionScreenType.Highlights
            };
        }

        private UpdateHighlightsCommand GetHighlightsCommand(SelectionMode mode, SelectionState state, bool isHoverable)
        {
            // All highlights are sent along with the current state, mode and hover flag.
            return UpdateHighlightsCommand.FromViewModel(
                AllHighlights, null, state, mode, isHoverable, true);
        }

        private UpdateDrawingAreaCommand GetDrawingAreaCommand()
        {
            return new UpdateDrawingAreaCommand
            {
                DrawingArea = DrawingArea == null ? RectangleDto.Empty : RectangleDto.From(DrawingArea.UnionArea)
            };
        }
    }
}
