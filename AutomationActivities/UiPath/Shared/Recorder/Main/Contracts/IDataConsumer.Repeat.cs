namespace UiPath.Shared.Recorder.Main.Contracts
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;

	internal interface IDataConsumer<T> : IDisposable
	{
		/// <summary>
		/// The time in milliseconds to wait between invocations of the task.
		/// </summary>
		int Delay { get; set; }

		/// <summary>
		/// Consumer task, which is invoked in a separate thread with the last data processed using Process(T data).
		/// The thread will also sleep for "Delay" if > 0.
		/// </summary>
		Func<T, CancellationToken, Task> ConsumerTask { get; set; }

		/// <summary>
		/// Stores data for the next run and wakes the consumer. An earlier value not yet consumed
		/// is overwritten.
		/// </summary>
		void Process(T data);
	}
}
