using System.Windows;

namespace UiPath.Shared.Activities.Design.Models
{
    /// <summary>
    /// A button of a message box: its label and the result it gives.
    /// </summary>
    internal class MessageBoxButtonInfo
    {
        public string Label { get; set; }

        public MessageBoxResult Result { get; set; }
    }
}
