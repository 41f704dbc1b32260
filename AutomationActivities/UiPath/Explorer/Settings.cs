/*
 * Holds one static SelectorStrategy value that any code in this assembly can read or replace.
 */
using UiPath.Core;

namespace UiPath.Explorer
{
    internal static class Settings
    {
        public static SelectorStrategy UIStrategy
        {
            get;
            set;
        }
    }
}
