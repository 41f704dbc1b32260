using System;
using System.Runtime.InteropServices;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Picture in picture runs the automation in a child session of the user's session.
    /// </summary>
    internal class PictureInPictureService
    {
        public static PictureInPictureService Instance { get; } = new PictureInPictureService();

        /// <summary>
        /// Child sessions are enabled on this machine; false where they can't be asked for.
        /// </summary>
        public bool IsPipModeEnabled()
        {
            try
            {
                return WTSIsChildSessionsEnabled(out var enabled) && enabled;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return false;
            }
        }

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSIsChildSessionsEnabled(out bool isEnabled);
    }
}
