/*
 * Describes everything a message box needs: message, caption, icon, buttons with labels, tooltips
 * and button info, owner window, check options, key handling, clipboard copy and a hyperlink
 * callback. ClickedButton is the only writable member.
 */
using System;
using System.Windows;

namespace UiPath.Shared.Activities.Design.Models.Interfaces
{
    internal interface IMessageSettings
    {
        MessageBoxButton Buttons { get; }

        string[] ButtonLabels { get; }

        string[] ButtonTooltips { get; }

        MessageBoxButtonInfo[] ButtonsInfo { get; }

        MessageBoxButtonInfo ClickedButton { get; set; }

        Window Owner { get; }

        string Message { get; }

        string Caption { get; }

        MessageBoxImage Icon { get; }

        MessageCheckOptions CheckOptions { get; }

        KeyHandlingMode KeyHandlingMode { get;  }

        bool EnableCopyToClipboard { get; }

        string CopyToClipboardLabel { get; }

        Func<bool> HyperlinkCallback { get; }
    }
}
