/*
 * Checks InteractionModeManager.WhenAuto, which takes a proposed interaction mode, with both
 * services mocked.
 */
using Moq;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class InteractionModeManagerTests
    {
        [Fact]
        public void OnAutoTheProposedModeIsKeptAndAChosenModeWins()
        {
            var manager = new InteractionModeManager(new Mock<IInteractionModeService>().Object, new Mock<IDriverBrowserService>().Object);

            // A new manager counts as auto, so the proposed Debugger mode comes back unchanged.
            Assert.Equal(NInteractionMode.Debugger, manager.WhenAuto(NInteractionMode.Debugger));
            manager.InteractionMode = RecorderInteractionMode.HardwareEvents;
            // Once HardwareEvents is chosen, it replaces the proposal.
            Assert.Equal(NInteractionMode.HardwareEvents, manager.WhenAuto(NInteractionMode.Debugger));
        }
    }
}
