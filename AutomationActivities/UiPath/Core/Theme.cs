namespace UiPath.Core
{
    /// <summary>
    /// The colour theme of the design host.
    /// </summary>
    public enum Theme
    {
        Default,
        Light,
        Dark,
    }
}
