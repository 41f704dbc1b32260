using System;

namespace UiPath.Shared.Recorder.Contracts
{
    [Flags]
    internal enum ProviderCapabilities
    {
        None = 0,

        /// <summary>
        /// The overlay windows must let the hit test pass to the windows beneath them.
        /// </summary>
        RequiresTransparency = 1,
    }
}
