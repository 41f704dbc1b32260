/*
 * A view model for the helper panel shown during UI element selection. Esc, F2, F3 and F4 are
 * mapped to cancel, a timed pause, a selection-mode command and cycling of the selector strategy.
 * The selection mode and strategy are kept in local fields, and the mode is pushed to the shared
 * ISelectionInteraction. Its SelectionModeChanged event is followed only into AnchorBase. The
 * constructor's enableWindowMode fixes what F3 does: it either cycles through three modes or
 * toggles Default and AnchorBase on the interaction. The pause duration is read from and written
 * to the user settings service.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using UiPath.Core;
using UiPath.Shared;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Core.Activities.Design.Services.Selection
{
  internal class UIASelectionHelperViewModel:
      BaseViewModel,
      IUIASelectionHelperViewModel
  {
    private const string HelpPath="selection-options";
    private readonly ISelectionInteraction _selectionInteraction;
    private readonly ISelectionActions _selectionActions;
    private readonly IUserSettingsService _settingsService;
    private readonly List<LocalizedEnum> _selectionModes;
    private IUIASelectionHelperControl _control;
    private SelectorStrategy _strategy;
    private SelectionMode _selectionMode;
    private ISelectionOptions _selectionOptions;
    private bool _isToggleSelectionModeVisible;

    public UIASelectionHelperViewModel(
        ISelectionInteraction selectionInteraction,
        ISelectionActions selectionActions,
        bool enableWindowMode)
    {
      _selectionInteraction=selectionInteraction ??
          throw new ArgumentNullException(nameof(selectionInteraction));
      _selectionActions=selectionActions ??
          throw new ArgumentNullException(nameof(selectionActions));
      // The settings service is resolved from the global resolver at construction. PauseDuration
      // reads and writes through it.
      _settingsService=ServiceResolver.Instance.Get<IUserSettingsService>();

      CancelCommand=new Command(Cancel);
      PauseCommand=new Command(Pause);
      IsToggleSelectionModeVisible=enableWindowMode;
      // With window mode, F3 cycles the view model's three selection modes. Without it, F3 toggles
      // the interaction directly between Default and AnchorBase.
      RegionSelectionCommand=enableWindowMode?
        new Command(NextSelectionMode):
        new Command(RegionSelection);
      IncreasePauseDurationCommand=new Command(IncreasePauseDuration);
      DecreasePauseDurationCommand=new Command(DecreasePauseDuration);
      ChangeUIFrameworkCommand=new Command(NextStrategy);
      // Only Native, Win32 and BlackBox are offered. The list's order is the order NextStrategy
      // cycles through.
      Strategies=LocalizedEnum<SelectorStrategy>.GetLocalizedValues(
          s =>
              s==SelectorStrategy.Native||s==SelectorStrategy.Win32||
                  s==SelectorStrategy.BlackBox);
      // These three modes are the cycle used by NextSelectionMode.
      _selectionModes=LocalizedEnum<SelectionMode>.GetLocalizedValues(s =>
          s==SelectionMode.Default||s==SelectionMode.ExcludeSelection||
              s==SelectionMode.AnchorBase);
      _selectionMode=SelectionMode.Default;

      // Changes made on the interaction itself come back through this handler.
      _selectionInteraction.SelectionModeChanged+=SelectionInteractionSelectionModeChanged;
    }

    string IHelpProvider.Tooltip=>
        $"{UiPath_UIAutomationNext.Help} ({System.Windows.Input.Key.F1})";
    string IHelpProvider.HelpLink=>
        Documentation.GetUrl(HelpPath, DocumentationDomain.ProductDocumentation);

    public ICommand CancelCommand { get; }

    public ICommand PauseCommand { get; }

    public Command RegionSelectionCommand { get; }

    public ICommand IncreasePauseDurationCommand { get; }

    public ICommand DecreasePauseDurationCommand { get; }

    public ICommand ChangeUIFrameworkCommand { get; }

    public bool IsRegionSelectionMode
    {
      get
      {
        if(SelectionOptions!=null)
        {
          // The value is read from the interaction's mode, not the local field, and is false while
          // SelectionOptions is null.
          return _selectionInteraction?.SelectionMode==SelectionMode.AnchorBase;
        }
        return false;
      }
    }

    public string Title=>UiPath_UIAutomationNext.HelperControlHeader;

    public string Instructions=>UiPath_UIAutomationNext.HelperControlInstructions;

    /// <summary>
    /// If Strategy is not one of the three listed values, the enum's own name is shown instead.
    /// </summary>
    public string StrategyString=>Strategies.FirstOrDefault(s =>
        (SelectorStrategy)s.Value==Strategy)?.Name??Strategy.ToString();

    /// <summary>
    /// This is null when the current mode is not one of the three listed modes.
    /// </summary>
    public string SelectionModeString=>_selectionModes.FirstOrDefault(s =>
        (SelectionMode)s.Value==SelectionMode)?
        .Name;

    public List<LocalizedEnum> Strategies { get; }

    public bool AllowEmptySelection { get; set; }

    public bool IsToggleSelectionModeVisible
    {
      get => _isToggleSelectionModeVisible;
      set => SetIfChanged(ref _isToggleSelectionModeVisible, value);
    }

    public bool IsSimulated => true;
    public RectangleF Area { get; set; }

    public ISelectionOptions SelectionOptions
    {
      get => _selectionOptions;
      set
      {
        // IsRegionSelectionMode depends on SelectionOptions, so it is re-notified only on a real
        // change.
        if(SetIfChanged(ref _selectionOptions, value))
          NotifyPropertyChanged(nameof(IsRegionSelectionMode));
      }
    }

    public ISelectionControl Control
    {
      get => _control;
      // Values that do not implement IUIASelectionHelperControl are stored as null.
      set => _control=value as IUIASelectionHelperControl;
    }

    public int PauseDuration
    {
      // The stored value is clamped on read, so a stored 0 reads as 1. The setter ignores values
      // below 1, so decreasing from 1 does nothing.
      get => Math.Max(1, _settingsService.Get().PauseDuration);
      set
      {
        if(value < 1)
          return;
        _settingsService.Update(s => s.PauseDuration=value);
        NotifyPropertyChanged();
      }
    }

    public SelectionMode SelectionMode
    {
      get => _selectionMode;
      set
      {
        if(!SetIfChanged(ref _selectionMode, value))
          return;

        // ExcludeSelection exists only in this view model; the interaction receives Default in its
        // place. For example, setting ExcludeSelection leaves the local field at ExcludeSelection
        // and the interaction at Default.
        _selectionInteraction.SelectionMode=
            value==SelectionMode.ExcludeSelection?
                SelectionMode.Default:
                value;
        NotifyPropertyChanged(nameof(SelectionModeString));
      }
    }

    public SelectorStrategy Strategy
    {
      get => _strategy;
      set
      {
        // StrategyString is notified even when the value did not change.
        SetIfChanged(ref _strategy, value);
        NotifyPropertyChanged(nameof(StrategyString));
      }
    }

    public Key CancelShortcutKey=>Key.Escape;
    public Key PauseShortcutKey=>Key.F2;
    public Key RegionSelectionShortcutKey=>Key.F3;
    public Key ChangeUIFrameworkShortcutKey=>Key.F4;
    public Key ValidateSelectionShortcutKey=>Key.F7;

    public void KeyPress(KeyboardInputEventArgs args)
    {
      KeyPressInternal(args);
    }

    public void KeyPressNonInteractive(KeyboardInputEventArgs args)
    {
      KeyPressInternal(args);
    }

    public void MouseClick(MouseInputEventArgs args)
    {
      _control.MouseClick(args);
    }

    private void KeyPressInternal(KeyboardInputEventArgs args)
    {
      // Keys already handled elsewhere are skipped. Unmatched keys, F7 among them, are left
      // unhandled.
      if(args.Handled)
        return;

      if(args.Key==CancelShortcutKey)
      {
        CancelCommand.Execute(null);
      }
      else if(args.Key==PauseShortcutKey)
      {
        PauseCommand.Execute(null);
      }
      else if(args.Key==RegionSelectionShortcutKey)
      {
        RegionSelectionCommand.Execute(null);
      }
      else if(args.Key==ChangeUIFrameworkShortcutKey)
      {
        ChangeUIFrameworkCommand.Execute(null);
      }
      else
      {
        return;
      }

      // Only a matched shortcut is marked handled.
      args.Handled=true;
    }

    private void NextSelectionMode()
    {
      var lastIndex=_selectionModes.Count-1;
      // If the current mode is not in the list, FindIndex returns -1, so index+1 selects the first
      // mode. From the last mode the cycle wraps to the first.
      var index=_selectionModes.FindIndex(s => (SelectionMode)s.Value==SelectionMode);
      if(index==lastIndex)
      {
        SelectionMode=(SelectionMode)_selectionModes.First().Value;
      }
      else
      {
        SelectionMode=(SelectionMode)_selectionModes[index+1].Value;
      }

      // This is needed because the interaction's mode, which the property reads, was changed
      // through the SelectionMode setter.
      NotifyPropertyChanged(nameof(IsRegionSelectionMode));
    }

    private void SelectionInteractionSelectionModeChanged(object sender, EventArgs e)
    {
      // Only a change into AnchorBase is mirrored here; changes back to other modes leave the
      // local field unchanged.
      if(_selectionInteraction.SelectionMode==SelectionMode.AnchorBase)
        SelectionMode=SelectionMode.AnchorBase;
    }

    private void NextStrategy()
    {
      // Cycling is a no-op when the interaction is not interactive.
      if(!_selectionInteraction.IsInteractive)
        return;

      var lastIndex=Strategies.Count-1;
      // An unknown current strategy gives -1, so cycling starts at the first entry; the last entry
      // wraps to the first.
      var index=Strategies.FindIndex(s => (SelectorStrategy)s.Value==Strategy);
      if(index==lastIndex)
      {
        Strategy=(SelectorStrategy)Strategies.First().Value;
      }
      else
      {
        Strategy=(SelectorStrategy)Strategies[index+1].Value;
      }
    }

    private void Pause()
    {
      // The pause lasts PauseDuration seconds, for example 3 gives a 3-second timer. It is started
      // without waiting for it to finish.
      _selectionActions.Pause(PauseOptions.WithTimer(TimeSpan.FromSeconds(PauseDuration)))
          .DoNotAwait();
    }

    private void RegionSelection()
    {
      // The toggle is blocked when the interaction is not interactive or is in ExcludeSelection.
      if(!_selectionInteraction.IsInteractive||
          _selectionInteraction.SelectionMode==SelectionMode.ExcludeSelection)
        return;

      // This sets the interaction directly, not this view model's SelectionMode. Any mode other
      // than Default becomes Default.
      _selectionInteraction.SelectionMode=_selectionInteraction.SelectionMode==SelectionMode.Default?
          SelectionMode.AnchorBase:
          SelectionMode.Default;
      NotifyPropertyChanged(nameof(IsRegionSelectionMode));
    }

    private void IncreasePauseDuration()
    {
      // This goes through the setter, so the new value is persisted and values below 1 are
      // ignored.
      PauseDuration++;
    }

    private void DecreasePauseDuration()
    {
      PauseDuration--;
    }

    private void Cancel()
    {
      _selectionActions.Cancel();
    }
  }
}
