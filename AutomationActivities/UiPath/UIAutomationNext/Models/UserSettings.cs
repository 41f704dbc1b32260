namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// What the designers remember of the user's choices.
/// </summary>
internal class UserSettings
{
    /// <summary>
    /// Seconds that a selection pauses for.
    /// </summary>
    public int PauseDuration { get; set; }

    public bool IsSyncObjectsControlDismissed { get; set; }
}
