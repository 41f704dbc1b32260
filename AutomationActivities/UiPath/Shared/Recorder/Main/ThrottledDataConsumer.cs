/*
 * Runs a consumer callback on a dedicated background thread and feeds it only the most recent
 * value passed to Process. Process stores the value and sets an event. The loop waits on that
 * event, resets it, and calls ConsumerTask with the stored value and the cancellation token. It
 * then waits Delay milliseconds when Delay is positive, so values that arrive in between overwrite
 * one another and only the latest is consumed. Dispose marks the instance disposed and cancels the
 * token, and both checks end the loop.
 */
namespace UiPath.Shared.Recorder.Main
{
	using System;
	using System.Diagnostics;
	using System.Threading;
	using System.Threading.Tasks;

	using UiPath.Shared.Recorder.Main.Contracts;
	using UiPath.UIAutomationNext.Extensions;

	internal sealed class ThrottledDataConsumer<T> : IDataConsumer<T>
	{
		#region Public Properties

		public int Delay { get; set; }

		public Func<T, CancellationToken, Task> ConsumerTask { get; set; }

		#endregion Public Properties

		#region Constructor & Destructor

		public ThrottledDataConsumer()
		{
			_eventSlim = new ManualResetEventSlim();
			_tokenSource = new CancellationTokenSource();
			_token = _tokenSource.Token;

			// A background thread does not keep the process alive on shutdown.
			var thread = new Thread(ThreadRunner)
			{
				IsBackground = true,
				Name = $"ThrottledDataConsumer_{typeof(T).Name}"
			};
			thread.Start();
		}

		#endregion Constructor & Destructor

		#region Public Methods

		public void Process(T data)
		{
			// Overwrites any value not yet consumed, so several calls before the callback runs
			// collapse into one call with the last value.
			_dataToProcess = data;
			_eventSlim.Set();
		}

		public void Dispose()
		{
			if (_isDisposed)
				return;

			_isDisposed = true;
			_eventSlim.Dispose();
			_eventSlim = null;
			_tokenSource.Cancel();
			_tokenSource = null;
		}

		#endregion Public Methods

		#region Private Methods

		private async void ThreadRunner()
		{
			try
			{
				do
				{
					_eventSlim?.Wait(_token);
					_eventSlim?.Reset();

					if (_token.IsCancellationRequested || _isDisposed)
						return;

					try
					{
						// ConsumerTask must be assigned before the first Process call. Exceptions
						// other than cancellation are traced and the loop goes on.
						await ConsumerTask(_dataToProcess, _token);
					}
					catch (OperationCanceledException)
					{
					}
					catch (Exception ex)
					{
						ex.Trace(TraceEventType.Error);
					}

					if (_token.IsCancellationRequested || _isDisposed)
						return;

					// Throttling step. With Delay 200, values passed in during those 200 ms are
					// picked up right after it, because the event stays set.
					if (Delay > 0)
						await Task.Delay(Delay, _token);
				}
				while (!_isDisposed && !_token.IsCancellationRequested);
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				ex.Trace(TraceEventType.Error);
			}
		}

		#endregion Private Methods

		#region Private Fields

		private ManualResetEventSlim _eventSlim;
		private bool _isDisposed;
		private CancellationTokenSource _tokenSource;
		private CancellationToken _token;
		private T _dataToProcess;

		#endregion Private Fields
	}
}
