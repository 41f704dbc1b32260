/*
 * Contract for a modal message box that is shown from message settings, returns a WPF
 * MessageBoxResult, and can take forwarded key presses.
 */
using System;

using UiPath.Shared.Activities.Design.Models.Interfaces;

using System.Windows;
using System.Windows.Input;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface ISelectionMessageBox
    {
        event EventHandler? SourceInitialized;

        bool IsVisible { get; }

        MessageBoxResult ShowDialog(IMessageSettings settings);

        void ProcessKey(Key key);

        /// <summary>
        /// Replaces the default button captions with the given labels.
        /// </summary>
        void OverrideButtonLabels(string[] buttonLabels);

        void SetButtonTooltips(string[] buttonTooltips);
    }
}
