using System;
using System.Windows;
using UiPath.Shared.Activities.Design.Models.Interfaces;

namespace UiPath.Shared.Activities.Design.Models
{
    /// <summary>
    /// What a message box shows and how it answers.
    /// </summary>
    internal class MessageSettings : IMessageSettings
    {
        /// <summary>
        /// With no buttons set, the box shows a single OK button.
        /// </summary>
        public MessageBoxButton Buttons { get; set; } = MessageBoxButton.OK;

        public string[] ButtonLabels { get; set; }

        public string[] ButtonTooltips { get; set; }

        public MessageBoxButtonInfo[] ButtonsInfo { get; set; }

        public MessageBoxButtonInfo ClickedButton { get; set; }

        public Window Owner { get; set; }

        public string Message { get; set; }

        public string Caption { get; set; }

        public MessageBoxImage Icon { get; set; }

        /// <summary>
        /// Get-only and created with the settings, so CheckOptions is never null; callers set its
        /// members instead of replacing it.
        /// </summary>
        public MessageCheckOptions CheckOptions { get; } = new MessageCheckOptions();

        public KeyHandlingMode KeyHandlingMode { get; set; }

        public bool EnableCopyToClipboard { get; set; }

        public string CopyToClipboardLabel { get; set; }

        public Func<bool> HyperlinkCallback { get; set; }
    }
}
