namespace UiPath.Shared.Recorder.Enums
{
    /// <summary>
    /// The stated values are stored as int, so reordering the members changes the meaning of stored
    /// or sent values.
    /// </summary>
    internal enum ElementType : int
    {
        Anchor,
        Target,
        Window,
        Application,
        Screen,
        Full,
        Root,
        Scope,
        Html,
    }
}
