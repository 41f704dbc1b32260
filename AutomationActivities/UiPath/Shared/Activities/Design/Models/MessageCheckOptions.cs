namespace UiPath.Shared.Activities.Design.Models
{
    /// <summary>
    /// The check box of a message box, such as "do not show again"; Value holds its state after the
    /// box closes.
    /// </summary>
    internal class MessageCheckOptions
    {
        public bool Enable { get; set; }

        public string Text { get; set; }

        public string Tooltip { get; set; }

        public bool Value { get; set; }
    }
}
