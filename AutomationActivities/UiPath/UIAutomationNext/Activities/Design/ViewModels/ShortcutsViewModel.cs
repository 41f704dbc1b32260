/*
 * Keeps a designer-side list of keyboard shortcuts in step with the activity's Shortcuts property,
 * which holds the sequence as a string. Loading goes from the model item into the list through
 * ShortcutDesignHelper parsing, with the change handler detached so the parse does not write
 * straight back. Changes to the list go the other way: the whole list is serialised into
 * Shortcuts, ShortcutsArgument is cleared when the string is non-empty, and the properties panel
 * is refreshed. Shortcuts and ShortcutsArgument act as alternatives, since a non-empty argument
 * clears the list. StartRecording hands the list to a modal recording window and raises
 * RecordingFinished once that window closes.
 */
using System;
using System.Activities;
using System.Activities.Presentation.Model;
using System.Activities.ViewModels;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using UiPath.Shared.Activities;
using UiPath.Shared.Activities.Design.Controls;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Windows;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal sealed class ShortcutsViewModel : ActivityViewModel, IModelItemOwner
    {
        /// <summary>
        /// Resolves its services from ServiceResolver.Instance; the internal overload accepts any
        /// IServiceResolver.
        /// </summary>
        public ShortcutsViewModel()
            : this(ServiceResolver.Instance)
        {
        }

        internal ShortcutsViewModel(IServiceResolver resolver)
        {
            _windowService = resolver.Get<IWindowService>();
            _studioLegacyPropertiesPanelService = resolver.Get<IStudioLegacyPropertiesPanelService>();

            // Subscribed once here; UpdateShortcuts detaches and reattaches this handler around
            // its reload, so list changes made while loading from the model are not pushed back
            // into it.
            _shortcuts.CollectionChanged += OnShortcutsChanged;
            CommandStartRecording = new ModelItemCommand(this, StartRecording);
        }

        public ICommand CommandStartRecording { get; }

        public ShortcutInfoList HotkeySequence => _shortcuts;

        public KeyboardShortcutState State
        {
            get => _state;

            set
            {
                // StateText is derived from State, so its change notification is raised only when
                // SetIfChanged reports that State really changed.
                if (SetIfChanged(value, ref _state))
                {
                    OnPropertyChanged(nameof(StateText));
                }
            }
        }

        public string StateText => GetStateText();

        public bool IsRecording
        {
            get => _isRecording;
            set => SetIfChanged(value, ref _isRecording);
        }

        public event EventHandler RecordingFinished;

        /// <summary>
        /// Only a non-null shortcut whose HasData() is true is added; anything else returns false
        /// and leaves the list untouched. A successful add fires CollectionChanged, which writes
        /// the new sequence to the Shortcuts property.
        /// </summary>
        public bool TryAddShortcut(ShortcutInfo shortcut)
        {
            if (shortcut?.HasData() == true)
            {
                _shortcuts.Add(shortcut);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any state other than RecordMultiShortcuts or Manual, including the enum's default, shows
        /// the start-recording label.
        /// </summary>
        private string GetStateText() => _state switch
        {
            KeyboardShortcutState.RecordMultiShortcuts => Resources.RecordMultipleShortcutsMenuLabel,
            KeyboardShortcutState.Manual => Resources.ManualShortcutModeLabel,
            _ => Resources.StartRecordingText
        };

        /// <summary>
        /// IsRecording stays true for the whole session because ShowDialog blocks until the window
        /// closes; only then is it reset and RecordingFinished raised. The window receives this
        /// view model's own list and is told from the current State whether several shortcuts may
        /// be recorded.
        /// </summary>
        private void StartRecording()
        {
            IsRecording = true;

            var window = new ShortcutRecordingWindow(new()
            {
                HotkeySequence = HotkeySequence,
                IsRecordingMultipleShortcuts = _state == KeyboardShortcutState.RecordMultiShortcuts
            });

            // Owner and the SourceInitialized handler are set before ShowDialog; centring waits
            // for SourceInitialized, when the window has its native handle and can be positioned
            // relative to the owner.
            _windowService.SetOwner(window);
            window.SourceInitialized += RecordingWindowOnSourceInitialized;
            window.ShowDialog();

            IsRecording = false;
            RecordingFinished?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnModelItemChanged()
        {
            base.OnModelItemChanged();

            // The list is reloaded only once a model item is attached; a null model item leaves
            // the current list as it is.
            if (ModelItem != null)
            {
                UpdateShortcuts();
            }
        }

        protected override void ModelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelItemOnPropertyChanged(sender, e);

            if (e.PropertyName == "Shortcuts")
            {
                UpdateShortcuts();
            }
            else if (e.PropertyName == "ShortcutsArgument")
            {
                UpdateShortcutsArgument();
            }
        }

        private void UpdateShortcutsArgument()
        {
            // The list is cleared only when the argument holds a non-empty value; that clear fires
            // OnShortcutsChanged, which rewrites Shortcuts from the now-empty list.
            if (!(ModelItem?.Properties?["ShortcutsArgument"]?.ComputedValue as InArgument<string>).IsEmpty())
            {
                _shortcuts.Clear();
            }
        }

        private void UpdateShortcuts()
        {
            // A missing or non-string Shortcuts value arrives as null and is passed to the parser
            // unchanged.
            string recordedSequenceStr = ModelItem?.Properties["Shortcuts"]?.ComputedValue as string;

            _shortcuts.CollectionChanged -= OnShortcutsChanged;
            _shortcuts.Clear();

            // The list is emptied first, so the parser fills it from scratch; when parsing fails
            // an error dialog is shown and whatever the parser already added remains.
            if (!ShortcutDesignHelper.TryHotkeySequenceStringToData(recordedSequenceStr, _shortcuts))
            {
                _windowService.ShowError(Resources.InvalidKeyboardShortcutError);
            }
            // Reattached only after parsing, so later edits, but not the load itself, are written
            // back to the model.
            _shortcuts.CollectionChanged += OnShortcutsChanged;
        }

        private void OnShortcutsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The entire list is serialised on every change, whatever the change kind, so
            // Shortcuts always mirrors the list as a whole.
            var value = ShortcutDesignHelper.HotkeySequenceDataToString(HotkeySequence);
            ModelItem?.Properties["Shortcuts"]?.SetValue(value);

            if (!value.IsNullOrEmpty())
            {
                // A non-empty recorded sequence takes precedence, so any expression in
                // ShortcutsArgument is removed.
                ModelItem?.SetValue("ShortcutsArgument", null);
            }

            // When the panel service reports that it did not refresh, toggling ForceRefreshView on
            // the model item is used to make the view update instead.
            if (!_studioLegacyPropertiesPanelService.RefreshPropertiesPanel(ModelItem))
            {
                ModelItem?.ToggleValue("ForceRefreshView");
            }
        }

        private void RecordingWindowOnSourceInitialized(object sender, EventArgs e)
        {
            _windowService.CenterWindowToOwner(sender as Window);
        }

        private readonly IWindowService _windowService;
        private readonly IStudioLegacyPropertiesPanelService _studioLegacyPropertiesPanelService;
        private KeyboardShortcutState _state;
        private bool _isRecording;
        private readonly ShortcutInfoList _shortcuts = new();
    }
}
