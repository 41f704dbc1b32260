using Newtonsoft.Json;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.WebUI.Port;

namespace AutomationActivities.Tests.PlatformWeb
{
    /// <summary>
    /// A communication channel connected to an in-process port, as a web view's page reaches it.
    /// </summary>
    internal class PageChannel
    {
        public PageChannel()
        {
            CommunicationChannel.ConnectToPort(Channel, Port, null);
        }

        public InProcessPort Port { get; } = new InProcessPort(null);

        public CommunicationChannel Channel { get; } = new CommunicationChannel(null, null);

        /// <summary>
        /// A message of the page: the page sends its messages as JSON text, stringified once more on
        /// the way.
        /// </summary>
        public void Receive(string json) => Port.Receive(JsonConvert.SerializeObject(json));
    }
}
