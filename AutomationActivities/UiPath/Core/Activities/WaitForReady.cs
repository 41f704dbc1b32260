namespace UiPath.Core.Activities
{
    /// <summary>
    /// How long a classic activity waits for its target application to be ready before acting.
    /// </summary>
    public enum WaitForReady
    {
        None,
        Interactive,
        Complete,
    }
}
