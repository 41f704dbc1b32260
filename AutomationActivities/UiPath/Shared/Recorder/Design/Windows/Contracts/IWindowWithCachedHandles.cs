/*
 * Holds a settable array of native window handles as IntPtr values.
 */
using System;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IWindowWithCachedHandles
    {
        IntPtr[] WindowHandles { get; set; }
    }
}
