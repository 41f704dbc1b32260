/*
 * Bit flags for window behaviour that combine with OR; Default is 0, meaning no flags set.
 */
using System;

namespace UiPath.Shared.Recorder.Design.Windows
{
    [Flags]
    internal enum WindowBehaviours
    {
        Default = 0,

        Ignored = 1,

        Simulated = 2,

        Topmost = 4,

        SnapToApplication = 8,

        UpdateOnSizeChanged = 16,

        /// <summary>
        /// Each preset includes Ignored and UpdateOnSizeChanged; this one is 1|2|16 = 19, and
        /// IgnoredTopmostSnap is 1|4|8|16 = 29.
        /// </summary>
        IgnoredSimulated = Ignored | Simulated | UpdateOnSizeChanged,

        IgnoredTopmost = Ignored | Topmost | UpdateOnSizeChanged,

        IgnoredSimulatedTopmost = Ignored | Simulated | Topmost | UpdateOnSizeChanged,

        IgnoredTopmostSnap = Ignored | Topmost | SnapToApplication | UpdateOnSizeChanged,
    }
}
