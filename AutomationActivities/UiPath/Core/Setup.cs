using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using static UiPath.NativeMessageBox;

namespace UiPath.Core
{
    /// <summary>
    /// How the classic activities show messages and reach the design host's services; the design
    /// registration points these at the host when it starts.
    /// </summary>
    public static class Setup
    {
        public static Func<string, MessageBoxResult> ShowError { get; set; } = NativeMessageBox.ShowError;

        public static Func<string, MessageBoxResult> ShowInfo { get; set; }

        public static Func<string, bool> ShowQuestion { get; set; }

        /// <summary>
        /// Shows a message box and gives back the result chosen, or the position of the custom
        /// result whose text was chosen.
        /// </summary>
        public static Func<MessageBoxSettings, object> Show { get; set; }

        public static Func<IUiExplorerService> UiExplorerServiceProvider { get; set; }

        public static Theme Theme { get; set; }
    }
}
