/*
 * Flags for element kinds; All is Target|Anchor, value 3.
 */
using System;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    [Flags]
    internal enum SelectionElementTypes
    {
        None = 0,

        Target = 1,

        Anchor = 2,

        All = Target | Anchor,
    }
}
