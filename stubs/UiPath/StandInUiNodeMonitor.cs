// Stand-in for the native automation driver's node monitor object (the driver's COM server is not
// here). It watches the elements under the desktop given to it: while a watch runs, a click that a
// stand-in node does on a watched element is raised as a mouse event (and as the native event
// NMouseClicked), each key that a node types as a keyboard event, and each attribute that a node
// sets as the native event NSapDomValueChanged with the attribute and its value. The other native
// events come from real applications and browsers, so the stand-in never raises them.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UiPath
{
    public class StandInUiNodeMonitor : IUiNodeMonitor, IUiNodeMonitorEvents_Event
    {
        private const string ClickWatch = "click";
        private const string HotKeyWatch = "hotkey";
        private const string MouseClickedEvent = "NMouseClicked";
        private const string AttributeChangedEvent = "NSapDomValueChanged";

        // The names of the modifier keys by their bit in UiEventInfo: Alt, Ctrl, Shift, Win.
        private static readonly string[][] s_modifierKeys =
        {
            new[] { "alt", "lalt", "ralt" }, new[] { "ctrl", "lctrl", "rctrl" }, new[] { "shift", "lshift", "rshift" }, new[] { "win", "lwin", "rwin" },
        };

        // The driver's hooks see the input of the whole machine, so every monitor hears every node.
        private static readonly List<StandInUiNodeMonitor> s_monitors = new List<StandInUiNodeMonitor>();

        private readonly Dictionary<int, (string Event, Func<StandInUiNode, bool> Watches, Func<UiEventInfo, bool> Matches, bool Block)> _watches =
            new Dictionary<int, (string, Func<StandInUiNode, bool>, Func<UiEventInfo, bool>, bool)>();
        private readonly StandInUiNode _desktop;
        private int _lastId;

        public StandInUiNodeMonitor(StandInUiNode desktop)
        {
            _desktop = desktop;
            lock (s_monitors)
            {
                s_monitors.Add(this);
            }
        }

        public event Action<int, string, UiNode, string> NativeEvent;

        public event Action<int, UiEventInfo> MouseEvent;

        public event Action<int, UiEventInfo> KeyboardEvent;

        public int MonitorNativeEvent(string bstrSelector, string nativeEvent, bool isCollapsable, bool matchSync, bool matchChildren, bool searchInvisibleChildren, string bstrServerUrlForBrowserEvents) =>
            Watch(nativeEvent, FoundBy(bstrSelector, matchChildren), _ => true, false);

        public int MonitorElementNativeEvent(UiNode targetNode, string nativeEvent, bool isCollapsable, bool matchSync, bool matchChildren, bool searchInvisibleChildren, string bstrServerUrlForBrowserEvents) =>
            Watch(nativeEvent, node => IsWatched(node, targetNode as StandInUiNode, matchChildren), _ => true, false);

        public int MonitorClick(string bstrSelector, int mouseButton, int keyModifiers, bool blockEvent, bool matchChildren) =>
            Watch(ClickWatch, FoundBy(bstrSelector, matchChildren), e => e.mouseButton == mouseButton && e.keyModifiers == keyModifiers, blockEvent);

        public int MonitorHotKey(string bstrSelector, string key, int keyModifiers, bool blockEvent, bool matchChildren) =>
            Watch(HotKeyWatch, string.IsNullOrEmpty(bstrSelector) ? _ => true : FoundBy(bstrSelector, matchChildren),
                e => string.Equals(e.key, key, StringComparison.OrdinalIgnoreCase) && e.keyModifiers == keyModifiers, blockEvent);

        public void StopMonitor(int monitorId)
        {
            lock (_watches)
            {
                _watches.Remove(monitorId);
            }
        }

        public void StopMonitoring()
        {
            lock (_watches)
            {
                _watches.Clear();
            }
        }

        /// <summary>
        /// A click of a node at the screen point; true when a watch keeps it from the element.
        /// </summary>
        public static bool Clicked(StandInUiNode node, int mouseButton, int keyModifiers, int x, int y)
        {
            var eventInfo = new UiEventInfo { targetNode = node, mouseButton = mouseButton, keyModifiers = keyModifiers, x = x, y = y };
            var eventData = $"{{\"x\":{x},\"y\":{y},\"mouseButton\":{mouseButton},\"mouseAction\":0,\"modifiers\":{keyModifiers}}}";
            Raise(node, MouseClickedEvent, eventInfo, (monitor, id) => monitor.NativeEvent?.Invoke(id, eventData, node, null));
            return Raise(node, ClickWatch, eventInfo, (monitor, id) => monitor.MouseEvent?.Invoke(id, eventInfo));
        }

        /// <summary>
        /// A key, by name, that a node types while the keys named are held down; true when a watch
        /// keeps it from the element.
        /// </summary>
        public static bool KeyTyped(StandInUiNode node, string key, ICollection<string> heldKeys)
        {
            var keyModifiers = s_modifierKeys.Select((names, bit) => names.Any(heldKeys.Contains) ? 1 << bit : 0).Sum();
            var eventInfo = new UiEventInfo { targetNode = node, key = key, keyModifiers = keyModifiers, x = node.Bounds.X, y = node.Bounds.Y };
            return Raise(node, HotKeyWatch, eventInfo, (monitor, id) => monitor.KeyboardEvent?.Invoke(id, eventInfo));
        }

        /// <summary>
        /// An attribute that a node sets, with its new value.
        /// </summary>
        public static void AttributeSet(StandInUiNode node, string attribute, object value)
        {
            var eventData = JsonConvert.SerializeObject(new { changedAttributeKeys = new[] { attribute }, changedAttributeValues = new[] { value } });
            Raise(node, AttributeChangedEvent, new UiEventInfo { targetNode = node }, (monitor, id) => monitor.NativeEvent?.Invoke(id, eventData, node, null));
        }

        private static bool Raise(StandInUiNode node, string watchedEvent, UiEventInfo eventInfo, Action<StandInUiNodeMonitor, int> raise)
        {
            StandInUiNodeMonitor[] monitors;
            lock (s_monitors)
            {
                monitors = s_monitors.ToArray();
            }

            var blocked = false;
            foreach (var monitor in monitors)
            {
                foreach (var watch in monitor.WatchesOf(node, watchedEvent, eventInfo))
                {
                    raise(monitor, watch.Key);
                    blocked |= watch.Value;
                }
            }

            return blocked;
        }

        private KeyValuePair<int, bool>[] WatchesOf(StandInUiNode node, string watchedEvent, UiEventInfo eventInfo)
        {
            lock (_watches)
            {
                return _watches.Where(w => w.Value.Event == watchedEvent && w.Value.Matches(eventInfo) && w.Value.Watches(node))
                    .Select(w => new KeyValuePair<int, bool>(w.Key, w.Value.Block)).ToArray();
            }
        }

        private int Watch(string watchedEvent, Func<StandInUiNode, bool> watches, Func<UiEventInfo, bool> matches, bool block)
        {
            lock (_watches)
            {
                _watches[++_lastId] = (watchedEvent, watches, matches, block);
                return _lastId;
            }
        }

        /// <summary>
        /// The elements that the selector finds when the event happens, and their descendants with
        /// matchChildren.
        /// </summary>
        private Func<StandInUiNode, bool> FoundBy(string selector, bool matchChildren) =>
            node => _desktop.Find(selector).Any(found => IsWatched(node, found, matchChildren));

        private static bool IsWatched(StandInUiNode node, StandInUiNode watched, bool matchChildren)
        {
            for (var current = node; current != null; current = matchChildren ? current.ParentNode : null)
            {
                if (current.IsEqual(watched))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
