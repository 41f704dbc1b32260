using System.Linq;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class UiSystemXTests
    {
        [Fact]
        public void StartingAnApplicationGivesItsWindowAndPutsThePathBeforeTheArguments()
        {
            var start = new DriverStart { Arguments = " -x " };
            using (var systemX = new UiSystemX(start.System))
            {
                var node = systemX.StartInteractiveApplication(start);

                Assert.Same(start.Window, ((IDriverUiNode)node).UiNode);
                Assert.Equal("C:\\Windows\\notepad.exe\t\"C:\\Windows\\notepad.exe\" -x\tHasArguments", start.System.StartedCommands.Single());
            }

            Assert.True(start.System.IsReleased);
        }

        [Fact]
        public void BlankArgumentsGoThroughWithoutTheFlag()
        {
            var start = new DriverStart { Arguments = "  " };
            using var systemX = new UiSystemX(start.System);

            systemX.StartInteractiveApplication(start);

            Assert.Equal("C:\\Windows\\notepad.exe\t  \tNone", start.System.StartedCommands.Single());
        }

        [Fact]
        public void NoWindowOfTheSelectorGivesNoNode()
        {
            var start = new DriverStart { Selector = "<wnd app='calc.exe' />" };
            using var systemX = new UiSystemX(start.System);

            Assert.Null(systemX.StartInteractiveApplication(start));
        }
    }
}
