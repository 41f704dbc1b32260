using System;
using System.Windows.Threading;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// A countdown shown while the selection is paused: the time left, by the second, until it
    /// tells that the time is out and closes.
    /// </summary>
    internal class TimerWindowViewModel : BaseViewModel, ITimerWindowViewModel
    {
        private readonly IScreenInfo _targetScreen;
        /// <summary>
        /// A DispatcherTimer ticks on the thread of the dispatcher it was created on, here the
        /// constructor's thread.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private DateTime _end;
        private string _timeText;
        private string _message;
        private double _remainingTime;

        public TimerWindowViewModel(TimeSpan timeout, string message, IScreenInfo targetScreen)
        {
            Duration = timeout;
            _message = message;
            _targetScreen = targetScreen;
            _timer.Tick += (s, e) => Update();
        }

        public event EventHandler TimeOut;

        public IWindow Window { get; set; }

        public TimeSpan Duration { get; set; }

        public string TimeText
        {
            get => _timeText;
            set => SetIfChanged(ref _timeText, value);
        }

        public string Message
        {
            get => _message;
            set => SetIfChanged(ref _message, value);
        }

        /// <summary>The part of the duration left, from 1 down to 0.</summary>
        public double RemainingTime
        {
            get => _remainingTime;
            set => SetIfChanged(ref _remainingTime, value);
        }

        public void Open()
        {
            // The end is fixed once, so each tick measures against the clock; a late tick shows
            // the right time instead of drifting.
            _end = DateTime.UtcNow + Duration;
            // The first Update fills the text at once instead of a second later at the first tick.
            Update();
            SetLocation();
            Window?.Show();
            _timer.Start();
        }

        public void Close()
        {
            _timer.Stop();
            Window?.Close();
        }

        /// <summary>Puts the window at the top center of its screen.</summary>
        public void SetLocation()
        {
            if (Window == null || _targetScreen == null)
            {
                return;
            }

            var area = _targetScreen.SystemAwareWorkingArea;
            // For example, a working area from 0 with width 1920 and a window 300 wide gives Left
            // 810.
            Window.Left = area.Left + (area.Width - Window.Width) / 2;
            Window.Top = area.Top;
        }

        private void Update()
        {
            var left = _end - DateTime.UtcNow;
            // A tick after the end would give a negative time.
            if (left < TimeSpan.Zero)
            {
                left = TimeSpan.Zero;
            }

            // Rounding up shows "3" for 2.3 s left, and "0" only at the very end.
            TimeText = ((int)Math.Ceiling(left.TotalSeconds)).ToString();
            // With a duration of 15 s and 6 s left this gives 0.4. A zero duration gives 0 instead
            // of a division by zero.
            RemainingTime = Duration.TotalMilliseconds > 0 ? left.TotalMilliseconds / Duration.TotalMilliseconds : 0;
            if (left == TimeSpan.Zero)
            {
                // Close stops the timer before TimeOut is raised, so TimeOut fires only once.
                Close();
                TimeOut?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
