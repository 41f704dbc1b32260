/*
 * Wraps MessageBoxEx behind the ISelectionMessageBox contract, with a factory that builds one
 * wrapper per requested button set. Each wrapper owns one MessageBoxEx created with those buttons.
 * It forwards showing, key handling, button labels and tooltips to that box and re-raises the
 * box's SourceInitialized event as its own.
 */
using System;
using System.Windows;
using System.Windows.Input;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Design
{
    internal class SelectionMessageBoxFactory : ISelectionMessageBoxFactory
    {
        public ISelectionMessageBox Create(MessageBoxButton buttons)
        {
            return new SelectionMessageBox(buttons);
        }
    }

    internal class SelectionMessageBox : ISelectionMessageBox
    {
        private readonly MessageBoxEx _messageBoxEx;

        public SelectionMessageBox(MessageBoxButton buttons)
        {
            _messageBoxEx = new MessageBoxEx(buttons, null);
            // Subscribed in the constructor so the relay is in place before the inner box can
            // first initialize its source.
            _messageBoxEx.SourceInitialized += OnSourceInitialized;
        }

        public event EventHandler SourceInitialized;

        public bool IsVisible => _messageBoxEx.IsVisible;

        public MessageBoxResult ShowDialog(IMessageSettings settings)
        {
            return _messageBoxEx.ShowDialog(settings);
        }

        public void ProcessKey(Key key)
        {
            _messageBoxEx.ProcessKey(key);
        }

        public void OverrideButtonLabels(string[] buttonLabels)
        {
            _messageBoxEx.OverrideButtonLabels(buttonLabels);
        }

        public void SetButtonTooltips(string[] buttonTooltips)
        {
            _messageBoxEx.SetButtonTooltips(buttonTooltips);
        }

        /// <summary>
        /// Passes the original sender through unchanged, so handlers receive the inner MessageBoxEx
        /// rather than this wrapper.
        /// </summary>
        private void OnSourceInitialized(object sender, EventArgs e)
        {
            SourceInitialized?.Invoke(sender, e);
        }
    }
}
