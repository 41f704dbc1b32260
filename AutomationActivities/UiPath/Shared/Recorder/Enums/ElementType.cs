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
        Unknown,
        // The kinds of semantic element the semantic selection picks.
        Input,
        Text,
        // Names the designers read for the element picked as the target.
        Selection = Target,
        Element = Target,
        Control = Target,
        Main = Target,
        Simple = Target,
    }
}
