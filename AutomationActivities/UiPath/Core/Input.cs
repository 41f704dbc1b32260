using System;

namespace UiPath.Core
{
    /// <summary>
    /// The kinds of user input a system trigger waits for.
    /// </summary>
    [Flags]
    public enum Input
    {
        None = 0,
        Keyboard = 1,
        Mouse = 2,
    }
}
