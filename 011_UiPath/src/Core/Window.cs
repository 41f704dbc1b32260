namespace UiPath.Core
{
    /// <summary>
    /// A top-level window the classic activities found or opened, which the window activities act
    /// on.
    /// </summary>
    public class Window
    {
        internal Window(UiElement element)
        {
            Element = element;
        }

        /// <summary>
        /// The window as an element.
        /// </summary>
        public UiElement Element { get; }
    }
}
