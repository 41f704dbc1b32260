/*
 * Models a computer-use server reply deserialized through Newtonsoft attributes: a next action
 * holding content items, each of which may carry a UI action input. ComputerUseUIAction turns the
 * raw action string, coordinates and text into a typed action, an optional screen point and the
 * text to send, translating key names into special-key or shortcut text. Key names are resolved in
 * order through the SpecialKey enum, the WPF Key enum via KeysService, a small table of
 * xdotool-style names, then by stripping a kp_ prefix or underscores and retrying.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using Key = System.Windows.Input.Key;

namespace UiPath.UIAutomationNext.Services
{
    internal class ComputerUseServerResponse
    {
        [JsonProperty("next_action")]
        public ComputerUseNextAction NextAction { get; init; }
    }

    internal class ComputerUseNextAction
    {
        /// <summary>
        /// Bound to role by Newtonsoft's case-insensitive name matching, as are Type and Text
        /// below.
        /// </summary>
        public string Role { get; init; }
        [JsonProperty("content")]
        public ComputerUseAction[] Actions { get; init; }
    }

    internal class ComputerUseAction
    {
        public string Type { get; init; }
        public string Text { get; init; }

        [JsonProperty("id")]
        public string ToolId { get; init; }

        [JsonProperty("input")]
        public ComputerUseUIAction UIAction { get; init; }
    }

    internal class ComputerUseUIAction
    {
        [JsonProperty("action")]
        public string RawAction { get; init; }

        [JsonProperty("text")]
        public string RawText { get; init; }

        [JsonProperty("coordinate")]
        public int[] RawCoordinates { get; init; }

        /// <summary>
        /// Only exactly two coordinates yield a point: [640, 480] gives (640, 480), while null, one
        /// or three values give null.
        /// </summary>
        public Point? Point => RawCoordinates?.Length == 2
            ? new Point(RawCoordinates[0], RawCoordinates[1])
            : null;

        /// <summary>
        /// Scroll actions ignore the raw text and send one Down or Up special key; key actions are
        /// translated, and all others pass the raw text.
        /// </summary>
        public string Text =>
            ActionType switch
            {
                ComputerUseUIActionType.TypeInto => RawText,
                ComputerUseUIActionType.Key => KeyToText(RawText),
                ComputerUseUIActionType.ScrollDown => new[] { SpecialKey.DOWN }.GetAsText(),
                ComputerUseUIActionType.ScrollUp => new[] { SpecialKey.UP }.GetAsText(),
                _ => RawText
            };

        /// <summary>
        /// Matching is exact and case-sensitive; null or unlisted strings map to Unknown.
        /// </summary>
        public ComputerUseUIActionType ActionType => RawAction switch
        {
            "mouse_move" => ComputerUseUIActionType.MouseMove,
            "left_click" => ComputerUseUIActionType.LeftClick,
            "right_click" => ComputerUseUIActionType.RightClick,
            "middle_click" => ComputerUseUIActionType.MiddleClick,
            "double_click" => ComputerUseUIActionType.DoubleClick,
            "left_click_drag" => ComputerUseUIActionType.LeftClickDrag,
            "key" => ComputerUseUIActionType.Key,
            "type" => ComputerUseUIActionType.TypeInto,
            "screenshot" => ComputerUseUIActionType.Screenshot,
            "scroll_down" => ComputerUseUIActionType.ScrollDown,
            "scroll_up" => ComputerUseUIActionType.ScrollUp,
            _ => ComputerUseUIActionType.Unknown
        };

        /// <summary>
        /// A chord is tried before a single special key; for example 7 matches neither and comes
        /// back as 7.
        /// </summary>
        internal static string KeyToText(string keyText)
        {
            if (TryGetKBShortcut(keyText, out var shortcut))
            {
                return shortcut.ComposeAsText();
            }

            if (TryGetSpecialKey(keyText, out var specialKey))
            {
                return new[] { specialKey }.GetAsText();
            }

            return keyText;
        }

        internal static bool TryGetKBShortcut(string keyText, out ShortcutInfo shortcutInfo)
        {
            shortcutInfo = null;
            if (string.IsNullOrWhiteSpace(keyText))
            {
                return false;
            }

            // A lone plus sign is left to be treated as a plain key.
            if (!keyText.Contains("+") || keyText.Length <= 1)
            {
                return false;
            }

            // Each part is resolved on its own; an empty part from a trailing plus goes to the
            // plain-key branch.
            var parts = keyText.Split('+');
            var shortcut = new ShortcutInfo();

            foreach (var part in parts)
            {
                if (TryGetSpecialKey(part, out var specialKey))
                {
                    // Modifier names set flags; other recognized special keys in a chord are
                    // pressed while the modifiers are held, for example tab in alt+tab.
                    if (specialKey is SpecialKey.SHIFT or SpecialKey.RIGHT_SHIFT)
                    {
                        shortcut.KeyModifiers |= NKeyModifiers.Shift;
                    }
                    else if (specialKey is SpecialKey.ALT or SpecialKey.RIGHT_ALT)
                    {
                        shortcut.KeyModifiers |= NKeyModifiers.Alt;
                    }
                    else if (specialKey is SpecialKey.CTRL or SpecialKey.RIGHT_CTRL)
                    {
                        shortcut.KeyModifiers |= NKeyModifiers.Ctrl;
                    }
                    else
                    {
                        shortcut.AddKey(new KeyInfo(SpecialKeyHelper.RemoveSpecialKeyMarkers(new[] { specialKey }.GetAsText()), true));
                    }
                }
                else
                {
                    shortcut.AddKey(new KeyInfo(part, false, Key.None));
                }
            }

            // Chords without ctrl, alt or shift are rejected, so a+b is not a shortcut; left and
            // right modifiers set the same flag.
            if (shortcut.KeyModifiers != NKeyModifiers.None)
            {
                shortcutInfo = shortcut;
                return true;
            }

            return false;
        }

        internal static bool TryGetSpecialKey(string keyText, out SpecialKey specialKey)
        {
            // Example for the chain below: KP_Home loses its prefix and retries as Home, while
            // page_down retries as pagedown.
            specialKey = default;

            // A digit is a plain key, though both enums would read it as a numeric key code.
            if (string.IsNullOrWhiteSpace(keyText) || keyText.All(char.IsDigit))
            {
                return false;
            }

            if (Enum.TryParse(keyText, true, out specialKey))
            {
                return true;
            }

            if (Enum.TryParse<Key>(keyText, true, out var key))
            {
                if (KeysService.TryGetSpecialKey(key, ref specialKey))
                {
                    return true;
                }
            }

            // Table keys are lowercase, so the input is lowercased for the lookup.
            if (s_xdotoolMapping.TryGetValue(keyText.ToLowerInvariant(), out specialKey))
            {
                return true;
            }

            // An input of just kp_ leaves empty text, which fails at the first check.
            if (keyText.StartsWith("kp_", StringComparison.InvariantCultureIgnoreCase))
            {
                return TryGetSpecialKey(keyText[3..], out specialKey);
            }

            // After removal no underscore remains, so this branch recurses at most once per call.
            if (keyText.Contains("_") && keyText.Length > 1)
            {
                return TryGetSpecialKey(keyText.Replace("_", ""), out specialKey);
            }

            return false;
        }
        
        /// <summary>
        /// Consulted only after both enum parses fail; left and right shift and control map to
        /// distinct special keys here.
        /// </summary>
        private static readonly Dictionary<string, SpecialKey> s_xdotoolMapping = new()
        {
            { "return", SpecialKey.ENTER },
            { "shift_l", SpecialKey.SHIFT },
            { "shift_r", SpecialKey.RIGHT_SHIFT },
            { "control_l", SpecialKey.CTRL },
            { "control_r", SpecialKey.RIGHT_CTRL }
        };
    }
}
