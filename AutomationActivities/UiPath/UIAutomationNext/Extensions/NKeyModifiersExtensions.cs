using System.Linq;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class NKeyModifiersExtensions
    {
        private static readonly (NKeyModifiers Modifier, string Name)[] s_modifiers =
        {
            (NKeyModifiers.Ctrl, "ctrl"),
            (NKeyModifiers.Alt, "alt"),
            (NKeyModifiers.Shift, "shift"),
        };

        /// <summary>
        /// The key-up tokens of the given modifiers (e.g. "[u(alt)]"), sent to release keys that
        /// are still held.
        /// </summary>
        public static string GetReleaseModifiersText(this NKeyModifiers modifiers) =>
            string.Concat(s_modifiers.Where(m => modifiers.HasFlag(m.Modifier)).Select(m => $"[u({m.Name})]"));
    }
}
