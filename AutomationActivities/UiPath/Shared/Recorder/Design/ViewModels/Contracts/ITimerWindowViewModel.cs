/*
 * Countdown window view model. It holds the duration, remaining time, display text and message,
 * opens, closes and positions its window, and exposes a TimeOut event.
 * IWindowBuilder.CreateTimerWindow builds it from a timeout, a message and a target screen.
 */
using System;

using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface ITimerWindowViewModel : IBaseViewModel
{
    event EventHandler TimeOut;

    IWindow Window { get; set; }

    TimeSpan Duration { get; set; }

    string TimeText { get; set; }

    string Message { get; set; }

    double RemainingTime { get; set; }

    void Open();

    void Close();

    void SetLocation();
}
