namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// The version of the relation matching. From 2.0 the recorded regions are scaled from the
    /// design time scale factor to the runtime one before they are compared.
    /// </summary>
    public enum Anchor2Version
    {
        Version_1_0,
        Version20
    }
}
