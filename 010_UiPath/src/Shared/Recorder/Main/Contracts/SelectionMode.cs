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
    }
}
