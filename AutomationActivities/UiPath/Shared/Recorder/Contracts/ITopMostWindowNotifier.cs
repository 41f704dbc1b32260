using System;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// An input provider that watches for windows brought above the selection window while
    /// selecting, from Start until Stop.
    /// </summary>
    internal interface ITopMostWindowNotifier
    {
        void Start(IntPtr selectionWindowHandle);

        void Stop();
    }
}
