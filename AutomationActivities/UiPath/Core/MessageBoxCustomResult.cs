namespace UiPath.Core
{
    /// <summary>
    /// A custom message box button: its text, and the result it stands for.
    /// </summary>
    public class MessageBoxCustomResult
    {
        public string Text { get; set; }

        public object Position { get; set; }
    }
}
