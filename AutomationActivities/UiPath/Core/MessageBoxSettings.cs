using System.Collections.Generic;
using static UiPath.NativeMessageBox;

namespace UiPath.Core
{
    /// <summary>
    /// What a message box shows: its text and title, its buttons and icon, and custom buttons that
    /// stand for results of their own.
    /// </summary>
    public class MessageBoxSettings
    {
        public string Text { get; set; }

        public string Title { get; set; }

        public MessageBoxOptions Options { get; set; }

        public MessageBoxResult DefaultResult { get; set; }

        public IEnumerable<MessageBoxCustomResult> CustomResults { get; set; }
    }
}
