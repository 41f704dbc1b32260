/*
 * Lets callers pass a window handle as a long, wrapped in an IntPtr.
 */
using System;
using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal static class StudioWindowServiceExtensions
    {
        /// <summary>
        /// In a 32-bit process, new IntPtr throws OverflowException for values outside the Int32
        /// range.
        /// </summary>
        public static void SetWindowHandle(this IStudioWindowService service, long handle) => service.SetWindowHandle(new IntPtr(handle));
    }
}
