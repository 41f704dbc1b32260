namespace UiPath.UIAutomationNext.Preview.Interfaces
{
    /// <summary>
    /// The message an SAP window's status bar shows: its type (S success, W warning, E error, I
    /// information, A abort), its text, and the message class, number and variables it was made
    /// from.
    /// </summary>
    internal interface ISAPReadStatusbarResult
    {
        string MessageType { get; }

        string MessageText { get; }

        string MessageId { get; }

        string MessageNumber { get; }

        string[] MessageData { get; }
    }
}
