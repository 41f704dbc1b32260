namespace UiPath.UIAutomationNext.WebUI.Port
{
	using System;
	using System.Threading.Tasks;

	using Newtonsoft.Json;

	using UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

	/// <summary>
	/// In-process transport with no connection to open. The logger is ignored.
	/// </summary>
	internal class InProcessPort : IUiaPort
	{
		public event EventHandler Disconnected;
		public event EventHandler<string> MessageReceived;

		public event Func<string, ValueTask> OnSendRaw;

		public InProcessPort(Logger.IBaseLogger log)
		{
		}

		public ValueTask Connect(string name)
		{
			return default;
		}

		public virtual ValueTask SendRaw(string data)
		{
			// With no subscriber the send completes at once and the data is dropped. With several
			// subscribers only the last one's task is awaited.
			return OnSendRaw?.Invoke(data) ?? default;
		}

		public ValueTask DisposeAsync()
		{
			// Disposing only raises Disconnected.
			Disconnected?.Invoke(this, EventArgs.Empty);
			return default;
		}

		public void Receive(string message)
		{
			// We use twice JSON stringify in JS -> C# Transport. The message needs again to be JSON parsed here.
			string valueObj = JsonConvert.DeserializeObject<string>(message);

			// Subscribers get the decoded inner string, not the raw message.
			MessageReceived?.Invoke(this, valueObj);
		}
	}
}
