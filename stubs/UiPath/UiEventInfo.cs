// Stand-in for the native automation driver's UiEventInfo structure (the driver's COM type library
// is not here): a mouse or keyboard event that the driver's monitor caught, with the element it
// happened on.
namespace UiPath
{
    public class UiEventInfo
    {
        /// <summary>
        /// The element the event happened on; null when only its serialized form came.
        /// </summary>
        public UiNode targetNode;

        /// <summary>
        /// The element, serialized by the driver.
        /// </summary>
        public string targetNodeData;

        /// <summary>
        /// The mouse button: 0 left, 1 right, 2 middle.
        /// </summary>
        public int mouseButton;

        /// <summary>
        /// The modifier keys held: 1 Alt, 2 Ctrl, 4 Shift, 8 Win, combined.
        /// </summary>
        public int keyModifiers;

        /// <summary>
        /// The key pressed, by name.
        /// </summary>
        public string key;

        /// <summary>
        /// Where on the screen the event happened.
        /// </summary>
        public int x;

        public int y;
    }
}
