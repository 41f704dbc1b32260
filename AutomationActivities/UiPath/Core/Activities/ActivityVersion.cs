namespace UiPath.Core.Activities
{
    /// <summary>
    /// The behaviour version a classic activity was created with.
    /// </summary>
    public enum ActivityVersion
    {
        V1,
        V2023_4,
    }
}
