using System;
using System.Threading.Tasks;
using Moq;
using Newtonsoft.Json;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using UiPath.UIAutomationNext.WebUI.Port;
using Xunit;

namespace AutomationActivities.Tests.Design
{
    public class WebViewSelectionHelperViewModelTests
    {
        /// <summary>
        /// The page sends its messages as JSON text, stringified once more on the way.
        /// </summary>
        private static void ReceiveFromPage(InProcessPort port, string messageType) =>
            port.Receive(JsonConvert.SerializeObject($"{{\"requestId\":-1,\"messageType\":\"{messageType}\",\"payload\":{{}}}}"));

        /// <summary>
        /// The selection interaction and the descriptor provider carry WPF types, which do not load
        /// here; the page's confirm, cancel and pause need only the selection's actions.
        /// </summary>
        [Fact]
        public void ConfirmCancelAndPauseOfThePageReachTheSelection()
        {
            var actions = new Mock<ISelectionActions>();
            actions.Setup(a => a.Stop()).Returns(Task.CompletedTask);
            actions.Setup(a => a.Cancel()).Returns(Task.CompletedTask);
            actions.Setup(a => a.Pause(It.IsAny<IPauseOptions>())).Returns(Task.CompletedTask);
            var port = new InProcessPort(null);
            var channel = new CommunicationChannel(null, null);
            CommunicationChannel.ConnectToPort(channel, port, null);
            var helper = new WebViewSelectionHelperViewModel(null, actions.Object, null, null, null, null, null, null, null, null,
                channel, null, null, null, null, null, null, null, null) { AllowEmptySelection = true };

            ReceiveFromPage(port, "confirmed.event");
            actions.Verify(a => a.Stop(), Times.Once);
            actions.Verify(a => a.Cancel(), Times.Never);

            ReceiveFromPage(port, "cancelled.event");
            ReceiveFromPage(port, "pauseSelection.event");

            actions.Verify(a => a.Cancel(), Times.Once);
            actions.Verify(a => a.Pause(It.Is<IPauseOptions>(o => o.IsTimerBased && o.PauseDuration == TimeSpan.FromSeconds(helper.PauseDuration))), Times.Once);
        }
    }
}
