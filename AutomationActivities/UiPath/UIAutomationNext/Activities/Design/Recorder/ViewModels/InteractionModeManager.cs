/*
 * Tracks the recorder interaction mode picked by the user and decides which mode applies to
 * recorded applications and steps. Only Auto and the modes the interaction service reports as
 * available are offered. A flag records whether the mode was changed: GetForApplication overrides
 * the application's own mode only when the flag is set, SetupNewApplication returns to Auto when
 * it is clear, and ResetChanged clears it. HandleBrowserDebugger attaches or detaches the browser
 * debugger so that it matches whether Debugger mode is in use.
 */
using System;
using System.Collections.Generic;
using UiPath.Shared;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Localization;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;

internal class InteractionModeManager : BaseViewModel
{
    private readonly IInteractionModeService _interactionModeService;
    private readonly IDriverBrowserService _driverBrowserService;
    /// <summary>
    /// Set by any change of InteractionMode, including a change back to Auto.
    /// </summary>
    private bool _interactionModeChanged;
    /// <summary>
    /// Follows the return values of AttachDebugger and DetachDebugger, so a failed detach leaves it
    /// true.
    /// </summary>
    private bool _debuggerAttached;
    private RecorderInteractionMode _interactionMode = RecorderInteractionMode.Auto;

    public InteractionModeManager(IInteractionModeService interactionModeService, IDriverBrowserService driverBrowserService)
    {
        _interactionModeService = interactionModeService ?? throw new ArgumentNullException(nameof(interactionModeService));
        _driverBrowserService = driverBrowserService ?? throw new ArgumentNullException(nameof(driverBrowserService));
        // Auto is always offered, whatever the service reports.
        InteractionModes = LocalizedEnum<RecorderInteractionMode>.GetLocalizedValues(e => e == RecorderInteractionMode.Auto || _interactionModeService.IsAvailable(e.ToInteractionMode()));
    }

    public IDriverDescriptorProvider DescriptorProvider { get; set; }

    public IEnumerable<LocalizedEnum> InteractionModes { get; }

    public RecorderInteractionMode InteractionMode
    {
        get => _interactionMode;
        set
        {
            if (SetIfChanged(ref _interactionMode, value))
            {
                NotifyPropertyChanged(nameof(InteractionModeName));
                NotifyPropertyChanged(nameof(InteractionModeAutomationId));
                NotifyPropertyChanged(nameof(InteractionModeAutomationName));
                _interactionModeChanged = true;
            }
        }
    }

    public string InteractionModeName => LocalizedEnum.GetLocalizedValue(typeof(RecorderInteractionMode), InteractionMode).Name;

    public string InteractionModeAutomationName => RecorderStrings.RecorderInteractionModeTooltipTitle + " " + InteractionModeName;

    public string InteractionModeAutomationId => "InteractionMode_" + InteractionMode.ToString();

    public void SetupNewApplication()
    {
        if (!_interactionModeChanged)
        {
            // If the mode was not already Auto, this assignment itself sets
            // _interactionModeChanged again.
            InteractionMode = RecorderInteractionMode.Auto;
        }
    }

    public NInteractionMode GetForApplication(NInteractionMode applicationInteractionMode)
    {
        // when not Auto and changed, use the selected mode instead of the application interaction mode
        NInteractionMode mode = applicationInteractionMode;
        // A non-Auto pick overrides the application's mode only while the changed flag is set; if
        // the pick is Auto or unchanged, the application's mode is returned.
        if (InteractionMode != RecorderInteractionMode.Auto && _interactionModeChanged)
        {
            mode = InteractionMode.ToInteractionMode();
        }

        return mode;
    }

    public NInteractionMode? GetForStep(bool isApplication)
    {
        // for step use the custom one if not auto
        NInteractionMode? result = null;
        // A non-Auto pick applies to both applications and steps.
        if (InteractionMode != RecorderInteractionMode.Auto)
        {
            result = InteractionMode.ToInteractionMode();
        }

        // when not application and we are on auto, then reset to the descriptor interaction mode
        if (!isApplication && InteractionMode == RecorderInteractionMode.Auto)
        {
            result = DescriptorProvider.TargetingMethodSettings.InteractionMode;
        }

        return result;
    }

    public void ResetChanged()
    {
        _interactionModeChanged = false;
    }

    /// <summary>
    /// A non-Auto choice wins. On Auto the proposed mode is kept.
    /// </summary>
    public NInteractionMode WhenAuto(NInteractionMode proposed)
    {
        if (InteractionMode != RecorderInteractionMode.Auto)
        {
            return InteractionMode.ToInteractionMode();
        }

        return proposed;
    }

    public void HandleBrowserDebugger(NInteractionMode? interactionMode, IUiNodeX previousApplication, IUiNodeX currentApplication, bool isApplication)
    {
        // For an application, the debugger is detached from the previous application if it was
        // attached.
        if (isApplication)
        {
            if (previousApplication != null && _debuggerAttached)
            {
                _debuggerAttached = !_driverBrowserService.DetachDebugger(previousApplication);
            }
        }
        else
        {
            // For a step, Debugger mode attaches the debugger once; any other mode, including
            // null, detaches it if it is attached.
            if (interactionMode == NInteractionMode.Debugger && !_debuggerAttached)
            {
                _debuggerAttached = _driverBrowserService.AttachDebugger(currentApplication);
            }

            if (interactionMode != NInteractionMode.Debugger && _debuggerAttached)
            {
                _debuggerAttached = !_driverBrowserService.DetachDebugger(currentApplication);
            }
        }
    }
}
