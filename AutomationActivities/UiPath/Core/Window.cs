namespace UiPath.Core
{
    /// <summary>
    /// A top-level window the classic activities found or opened, which the window activities act
    /// on.
    /// </summary>
    public class Window : UiElement
    {
        internal Window(UiNode window)
            : base(window)
        {
        }
    }
}
