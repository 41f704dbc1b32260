using System;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// How a classic selection on the screen runs.
    /// </summary>
    [Flags]
    public enum SelectionOptions
    {
        None = 0,

        /// <summary>The picked element is confirmed (found again by its selector) before it is returned.</summary>
        Validate = 1
    }
}
