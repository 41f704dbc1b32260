/*
 * Contract for a recorder session that is started with a configuration and a cancellation token,
 * then paused, resumed, hidden and stopped, exposing its selection and raising lifecycle,
 * selection and keyboard events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface IRecorder
    {
        event EventHandler Started;

        event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        event EventHandler<SelectionConfirmedEventArgs> SelectionConfirmed;

        event EventHandler<KeyboardInputEventArgs> KeyDown;

        event EventHandler<KeyboardInputEventArgs> KeyUp;

        event EventHandler Stopped;

        IRecorderConfiguration Configuration { get; }

        ISelection Selection { get; }

        bool IsRecording { get; }

        bool IsInteractive { get; }

        Task StartAsync(IRecorderConfiguration options, CancellationToken token);

        void Pause();

        void Resume();

        Task HideAsync();

        /// <summary>
        /// Offers a synchronous slim read of the selection data beside the async full read below.
        /// </summary>
        ISelectionData GetSelectionDataSlim();

        Task<ISelectionData> GetSelectionDataAsync();

        Task ClearAsync(bool clearApplication);

        Task StopAsync();
    }
}
