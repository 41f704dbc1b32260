using System.Drawing;

namespace UiPath.Core
{
    /// <summary>
    /// A user event that a trigger caught: a click of a mouse button or a key with its modifiers,
    /// where on the screen it happened.
    /// </summary>
    public class EventInfo
    {
        private EventInfo(MouseButton? mouseButton, string key, KeyModifiers keyModifiers, Point position)
        {
            MouseButton = mouseButton;
            Key = key;
            KeyModifiers = keyModifiers;
            Position = position;
        }

        /// <summary>
        /// The button of a mouse event; null for a keyboard event.
        /// </summary>
        public MouseButton? MouseButton { get; }

        /// <summary>
        /// The key of a keyboard event; null for a mouse event.
        /// </summary>
        public string Key { get; }

        public KeyModifiers KeyModifiers { get; }

        public Point Position { get; }

        /// <summary>
        /// The attributes that changed, for an event of a SAP session monitor; null otherwise.
        /// </summary>
        public SapSessionAttributesInfo SapSessionAttributesInfo { get; private set; }

        internal static EventInfo FromSapSessionAttributes(SapSessionAttributesInfo info) =>
            new EventInfo(null, null, default, Point.Empty) { SapSessionAttributesInfo = info };

        internal static EventInfo FromNodeMouse(UiEventInfo eventInfo) =>
            new EventInfo((MouseButton)eventInfo.mouseButton, null, (KeyModifiers)eventInfo.keyModifiers, new Point(eventInfo.x, eventInfo.y));

        internal static EventInfo FromNodeHotKey(UiEventInfo eventInfo) =>
            new EventInfo(null, eventInfo.key, (KeyModifiers)eventInfo.keyModifiers, new Point(eventInfo.x, eventInfo.y));
    }
}
