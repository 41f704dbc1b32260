namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// How an anchor came to be: picked by the user or chosen automatically.
    /// </summary>
    public enum AnchorType
    {
        Unspecified,
        Auto
    }
}
