namespace UiPath.Shared.Recorder.Main.Contracts
{
    /// <summary>
    /// Only Element is numbered. The others follow as Region 1, ElementResize 2, Window 3 and Idle
    /// 4.
    /// </summary>
    internal enum SelectionMode
    {
        Element = 0,

        Region,

        ElementResize,

        Window,

        Idle,

        // The classic activities' selection: one element, picked once; the helper's default,
        // excluding and anchor (region) modes; a window with its content.
        Single,

        Default,

        ExcludeSelection,

        AnchorBase,

        AppWithContent,
    }
}
