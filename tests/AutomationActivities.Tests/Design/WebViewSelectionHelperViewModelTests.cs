using System;
using System.Threading.Tasks;
using AutomationActivities.Tests.PlatformWeb;
using Moq;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using Xunit;

namespace AutomationActivities.Tests.Design
{
    public class WebViewSelectionHelperViewModelTests
    {
        /// <summary>
        /// A message of the type, with no payload, from the page.
        /// </summary>
        private static void ReceiveFromPage(PageChannel page, string messageType) =>
            page.Receive($"{{\"requestId\":-1,\"messageType\":\"{messageType}\",\"payload\":{{}}}}");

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
            var page = new PageChannel();
            var helper = new WebViewSelectionHelperViewModel(null, actions.Object, null, null, null, null, null, null, null, null,
                page.Channel, null, null, null, null, null, null, null, null) { AllowEmptySelection = true };

            ReceiveFromPage(page, "confirmed.event");
            actions.Verify(a => a.Stop(), Times.Once);
            actions.Verify(a => a.Cancel(), Times.Never);

            ReceiveFromPage(page, "cancelled.event");
            ReceiveFromPage(page, "pauseSelection.event");

            actions.Verify(a => a.Cancel(), Times.Once);
            actions.Verify(a => a.Pause(It.Is<IPauseOptions>(o => o.IsTimerBased && o.PauseDuration == TimeSpan.FromSeconds(helper.PauseDuration))), Times.Once);
        }
    }
}
