/*
 * Drives a floating picker of activity buttons shown next to a highlighted element or a selected
 * region. Setting Highlight or RegionInfo hides the picker and starts Show without awaiting it.
 * Show waits 300 ms, asks the selection service which activity types the element supports, narrows
 * the cached buttons to match and then shows the window; a later Hide or Show cancels any pending
 * delay. Pin state and orientation are static, so they carry over between instances. Button
 * commands raise Clicked with the activity type, and recorder mouse events are forwarded to the
 * picker control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Controls.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.Core.Activities.Design.Converters;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;

using Shared = UiPath.Shared;

internal class ActionPickerControlViewModel : BaseViewModel, IDriverActionPickerViewModel, IActionPickerControlViewModel
{
    private readonly IDispatcherService _dispatcherService;
    private readonly ITargetingMethodsService _targetingMethodsService;
    private readonly ISelectionService _selectionService;
    private readonly IStudioService _studioService;
    /// <summary>
    /// Built once in the constructor; UpdateActionButtons picks from these same objects and changes
    /// their Visibility rather than creating new buttons.
    /// </summary>
    private readonly List<ActionButtonViewModel> _actionButtonsCache;

    private IActionPickerWindowViewModel _windowViewModel;
    private IHighlightControlViewModel _highlight;
    private IRegionInfo _regionInfo;
    private bool _isVisible;
    private bool _isExpanded;
    private bool _isMouseDown;
    /// <summary>
    /// Static, so pinning in one picker makes later pickers start expanded and stops them
    /// collapsing when hidden.
    /// </summary>
    private static bool s_isPinned;
    /// <summary>
    /// Static, so the chosen orientation applies to all instances; vertical by default.
    /// </summary>
    private static Orientation s_orientation = Orientation.Vertical;
    /// <summary>
    /// Guards the pending 300 ms delay in Show; it is replaced on each Show, and Hide cancels it
    /// and sets it to null.
    /// </summary>
    private CancellationTokenSource _showDelaySource;

    public int DropShadowSize { get; } = 15;

    public ActionPickerControlViewModel(
        IDispatcherService dispatcherService,
        ITargetingMethodsService targetingMethodsService,
        ISelectionService selectionService,
        IStudioService studioService)
    {
        _dispatcherService = dispatcherService;
        _targetingMethodsService = targetingMethodsService;
        _selectionService = selectionService;
        _studioService = studioService;
        ToggleModeCommand = new Command(ToggleOrientation);
        ToggleExpandCommand = new Command(() => IsExpanded = !IsExpanded);
        TogglePinCommand = new Command(() => IsPinned = !IsPinned);
        // ToList runs the iterator once, so icons and commands are built a single time; the
        // services it reads are assigned above, so this must stay after them.
        _actionButtonsCache = GetActionButtons().ToList();
        ActionButtons = _actionButtonsCache;
        // A picker created while pinned starts expanded.
        IsExpanded = s_isPinned;
    }

    public event EventHandler<ActionPickerEventArgs> Clicked;

    public event EventHandler VisibilityChanged;

    public List<ActionButtonViewModel> ActionButtons { get; private set; }

    public IActionPickerWindowViewModel WindowViewModel
    {
        get => _windowViewModel;
        set
        {
            if (_windowViewModel == value)
            {
                return;
            }

            // Unhooks MouseLeave from the old window before the swap, so only the current window
            // triggers UpdateVisibility.
            DisconnectFromWindow();
            _windowViewModel = value;
            ConnectToWindow();
        }
    }

    public ISelectionControl Control { get; set; }

    public IHighlightControlViewModel Highlight
    {
        get => _highlight;
        set
        {
            // While a region is set, highlight changes are ignored, so the region picker stays up.
            if (_highlight == value || _regionInfo != null)
            {
                return;
            }

            // Hide cancels any pending show for the previous element before a new one is
            // scheduled.
            Hide();
            _highlight = value;
            if (_highlight != null)
            {
                Show().DoNotAwait();
            }
        }
    }

    public IRegionInfo RegionInfo
    {
        get => _regionInfo;
        set
        {
            if (_regionInfo == value)
            {
                return;
            }

            Hide();
            _regionInfo = value;
            if (_regionInfo != null)
            {
                // A region picker opens expanded; Show still returns early unless the region's
                // ElementType is Simple.
                Show(showExpanded: true).DoNotAwait();
            }
        }
    }

    public bool IsVisible
    {
        get => _isVisible;
        private set
        {
            if (SetIfChanged(ref _isVisible, value))
            {
                // When hidden, an unpinned picker collapses, while a pinned one keeps its expanded
                // state for the next show.
                if (!value && !IsPinned)
                {
                    IsExpanded = false;
                }

                VisibilityChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            if (SetIfChanged(ref _isExpanded, value))
            {
                NotifyPropertyChanged(nameof(IsExpanderVisible));
                NotifyPropertyChanged(nameof(IsTitleVisible));
            }
        }
    }

    public bool IsPinned
    {
        get => s_isPinned;
        // Writes the static field, so the value applies to every instance, although only this
        // instance raises PropertyChanged.
        set => SetIfChanged(ref s_isPinned, value);
    }

    public bool IsExpanderVisible => !IsExpanded;

    /// <summary>
    /// The title is shown only when the picker is both expanded and vertical.
    /// </summary>
    public bool IsTitleVisible => IsExpanded && Orientation == Orientation.Vertical;

    public bool IsCompactView => Orientation == Orientation.Horizontal;

    public Orientation Orientation
    {
        get => s_orientation;
        set
        {
            if (SetIfChanged(ref s_orientation, value))
            {
                NotifyPropertyChanged(nameof(OrientationWidth));
                NotifyPropertyChanged(nameof(OrientationVisibility));
                NotifyPropertyChanged(nameof(OrientationAlignment));
                NotifyPropertyChanged(nameof(IsTitleVisible));
                NotifyPropertyChanged(nameof(IsCompactView));
            }
        }
    }

    /// <summary>
    /// The picker is 24 wide when horizontal and 130 wide when vertical.
    /// </summary>
    public double OrientationWidth => Orientation == Orientation.Horizontal ? 24 : 130;

    public Visibility OrientationVisibility => Orientation == Orientation.Horizontal ? Visibility.Collapsed : Visibility.Visible;

    public HorizontalAlignment OrientationAlignment => Orientation == Orientation.Horizontal ? HorizontalAlignment.Center : HorizontalAlignment.Left;

    public ICommand ToggleModeCommand { get; }

    public ICommand ToggleExpandCommand { get; }

    public ICommand TogglePinCommand { get; }

    public Brush ButtonHoverBackground
    {
        get
        {
            // A new brush is built on each read, darker for the Dark theme.
            if (ThemeService.Theme == "Dark")
            {
                return new SolidColorBrush(Color.FromArgb(0xFF, 0x56, 0x56, 0x5f));
            }

            return new SolidColorBrush(Color.FromArgb(0xFF, 0xe7, 0xe7, 0xe7));
        }
    }

    public async Task Show(bool showExpanded = false)
    {
        if (IsVisible)
        {
            return;
        }

        // The highlight takes precedence over the region; when both are null, elementType is null,
        // fails the Simple check and nothing is shown.
        var elementType = _highlight?.ElementType ?? _regionInfo?.ElementType;
        if (elementType != ElementType.Simple)
        {
            return;
        }

        // Cancelling the previous source means only the latest call to Show can get past the
        // delay.
        _showDelaySource?.Cancel();
        _showDelaySource?.Dispose();
        _showDelaySource = new CancellationTokenSource();
        CancellationToken token = _showDelaySource.Token;
        SelectionActivityType[] activityTypes = null;
        try
        {
            await Task.Delay(300, token);
            // Covers cancellation that arrives just as the delay completes; a cancelled delay
            // itself throws and is caught below.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // For a region, activityTypes stays null, so UpdateActionButtons shows the whole
            // cache, with buttons marked HideForRegion collapsed.
            if (_regionInfo == null)
            {
                activityTypes = await _selectionService.GetSupportedActivityTypesAsync(((IHighlightBaseViewModel)_highlight)?.Element);
            }
        }
        catch (OperationCanceledException)
        {
            return;
        }

        // Checked again because the supported-types query may finish after Hide or another Show
        // has cancelled this token.
        if (token.IsCancellationRequested)
        {
            return;
        }

        UpdateActionButtons(activityTypes);
        // If there is no window or SafeShow does not return true, IsVisible stays false, so a
        // later Show can try again.
        if (WindowViewModel.Window?.SafeShow() != true)
        {
            return;
        }

        IsVisible = true;
        if (showExpanded)
        {
            IsExpanded = true;
        }
    }

    /// <summary>
    /// Cancels a pending show even when the picker is not visible yet; the window is hidden only if
    /// it was shown.
    /// </summary>
    public void Hide()
    {
        _showDelaySource?.Cancel();
        _showDelaySource?.Dispose();
        _showDelaySource = null;
        if (!IsVisible)
        {
            return;
        }

        IsVisible = false;
        WindowViewModel.Window?.SafeHide();
    }

    public void Click(MouseInputEventArgs args)
    {
        (Control as IActionPickerControl)?.Click(args);
    }

    /// <summary>
    /// Only clears the highlight field; it does not hide the window or raise any change.
    /// </summary>
    public void Close()
    {
        _highlight = null;
    }

    public void MouseDown(MouseInputEventArgs args)
    {
        // A left press is marked as handled so it is not passed on; further presses are ignored
        // until the matching release.
        if (_isMouseDown || args.MouseButton != Shared.Recorder.Enums.MouseButton.Left)
        {
            return;
        }

        _isMouseDown = true;
        args.Handled = true;
    }

    public void MouseUp(MouseInputEventArgs args)
    {
        // A click fires only on a left release that follows a left press taken by MouseDown.
        if (!_isMouseDown || args.MouseButton != Shared.Recorder.Enums.MouseButton.Left)
        {
            return;
        }

        _isMouseDown = false;
        (Control as IActionPickerControl)?.Click(args);
    }

    public bool IsMouseOver(System.Drawing.Point cursorPosition)
    {
        // Returns false when Control is null or is not an IActionPickerControl.
        return (Control as IActionPickerControl)?.IsMouseOver(cursorPosition) ?? false;
    }

    private ICommand GetCommand(SelectionActivityType activityType, NClickType? clickType = null)
    {
        if (clickType.HasValue)
        {
            // The click type is passed only for buttons created with one, such as the double-click
            // button.
            return new Command(() => Clicked?.Invoke(this, new ActionPickerEventArgs(activityType, clickType.Value)));
        }

        return new Command(() => Clicked?.Invoke(this, new ActionPickerEventArgs(activityType)));
    }

    private ActionButtonViewModel GetActionButton(SelectionActivityType activityType, string text, NClickType? clickType = null)
    {
        // Identifiers are derived from the enum name: for GetText the automation id is
        // "ActionPickerGetTextStep" and the icon resource is "NGetTextIcon".
        string activityName = Enum.GetName(typeof(SelectionActivityType), activityType);
        string automationId = $"ActionPicker{activityName}Step";
        string iconName = $"N{activityName}Icon";
        ResourceToImageConverter converter = new ResourceToImageConverter();
        DrawingImage icon = converter.Convert(null, typeof(DrawingImage), iconName, System.Threading.Thread.CurrentThread.CurrentCulture) as DrawingImage;
        // HideForRegion is true when the targeting service reports that image targeting is not
        // supported for this activity type.
        return new ActionButtonViewModel
        {
            ActivityType = activityType,
            Command = GetCommand(activityType, clickType),
            AutomationId = automationId,
            Text = text,
            Icon = icon,
            HideForRegion = !_targetingMethodsService.IsImageSupported(activityType, TargetType.Image)
        };
    }

    private void UpdateActionButtons(SelectionActivityType[] activityTypes)
    {
        // When the list is null or empty, the full cache is shown; buttons marked HideForRegion
        // are collapsed for a region and visible otherwise, and other buttons keep their current
        // visibility.
        if (activityTypes.IsNullOrEmpty())
        {
            _actionButtonsCache.Where(b => b.HideForRegion).ForEach(b => b.Visibility = _regionInfo != null ? Visibility.Collapsed : Visibility.Visible);
            ActionButtons = _actionButtonsCache;
            NotifyPropertyChanged(nameof(ActionButtons));
            return;
        }

        List<ActionButtonViewModel> actionButtons = new List<ActionButtonViewModel>();
        // The result follows the order of activityTypes; both Click buttons (single and double)
        // match Click, and types with no button add nothing.
        foreach (var act in activityTypes)
        {
            var alreadyExistingButtons = _actionButtonsCache.Where(b => b.ActivityType == act);
            alreadyExistingButtons.ForEach(b => b.Visibility = Visibility.Visible);
            actionButtons.AddRange(alreadyExistingButtons);
        }

        ActionButtons = actionButtons;
        NotifyPropertyChanged(nameof(ActionButtons));
    }

    private void ToggleOrientation()
    {
        Orientation = Orientation == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical;
    }

    private void UpdateVisibility()
    {
        // The picker stays visible only while there is a highlight and a window, the highlight is
        // visible, and the cursor is over either the highlight or the picker window.
        bool shouldBeVisible = _highlight != null && WindowViewModel.Window != null && ((IHighlightBaseViewModel)_highlight).IsVisible && (_highlight.IsMouseOver || WindowViewModel.Window.IsMouseOver);

        if (shouldBeVisible)
        {
            Show().DoNotAwait();
        }
        else
        {
            Hide();
        }
    }

    private void ConnectToWindow()
    {
        // With no window there is nothing to subscribe to, so no MouseLeave handler is attached.
        if (WindowViewModel?.Window == null)
        {
            return;
        }

        WindowViewModel.Window.MouseLeave += WindowMouseLeave;
    }

    private void DisconnectFromWindow()
    {
        if (WindowViewModel?.Window == null)
        {
            return;
        }

        WindowViewModel.Window.MouseLeave -= WindowMouseLeave;
    }

    private void WindowMouseLeave(object sender, EventArgs e)
    {
        UpdateVisibility();
    }

    /// <summary>
    /// Sets the button order. Click appears twice, once as single and once as double click;
    /// Highlight, TakeScreenshot and the SAP buttons are left out for portable projects.
    /// </summary>
    private IEnumerable<ActionButtonViewModel> GetActionButtons()
    {
        yield return GetActionButton(SelectionActivityType.GetText, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameGetText);
        yield return GetActionButton(SelectionActivityType.TypeInto, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameTypeInto);
        yield return GetActionButton(SelectionActivityType.Hover, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameHover);
        yield return GetActionButton(SelectionActivityType.Click, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameClick);
        yield return GetActionButton(SelectionActivityType.Click, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActionPickerDoubleClick, NClickType.ClickType_DoubleClick);
        if (!_studioService.IsPortableProject)
        {
            yield return GetActionButton(SelectionActivityType.Highlight, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameHighlight);
        }

        yield return GetActionButton(SelectionActivityType.SelectItem, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameSelectItem);
        yield return GetActionButton(SelectionActivityType.Check, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameCheck);

        if (!_studioService.IsPortableProject)
        {
            yield return GetActionButton(SelectionActivityType.TakeScreenshot, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameTakeScreenshot);
            yield return GetActionButton(SelectionActivityType.SAPCallTransaction, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameSAPCallTransaction);
            yield return GetActionButton(SelectionActivityType.SAPSelectMenuItem, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameSAPSelectMenuItem);
            yield return GetActionButton(SelectionActivityType.SAPClickToolbarButton, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameSAPClickToolbarButton);
            yield return GetActionButton(SelectionActivityType.SAPReadStatusbar, UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AcitivityNameSAPReadStatusbar);
        }
    }
}
