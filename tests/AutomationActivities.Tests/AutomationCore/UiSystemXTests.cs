using System.Linq;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class UiSystemXTests
    {
        private static IUiSystemX SystemX => RuntimeServiceResolver.Get<IUiSystemX>();

        [Fact]
        public void StartingAnApplicationGivesItsWindowAndPutsThePathBeforeTheArguments()
        {
            var start = new DriverStart { Arguments = " -x " };

            var node = SystemX.StartInteractiveApplication(start);

            Assert.Same(start.Window, ((IDriverUiNode)node).UiNode);
            // Each entry records the path, a tab, the command line, a tab and the flags. The
            // command line is the quoted path followed by the arguments trimmed from " -x " to
            // "-x".
            Assert.Equal("C:\\Windows\\notepad.exe\t\"C:\\Windows\\notepad.exe\" -x\tHasArguments", start.System.StartedCommands.Last());
        }

        [Fact]
        public void BlankArgumentsGoThroughWithoutTheFlag()
        {
            var start = new DriverStart { Arguments = "  " };

            SystemX.StartInteractiveApplication(start);

            // Blank arguments pass through untouched as the whole command line, and HasArguments
            // is not set.
            Assert.Equal("C:\\Windows\\notepad.exe\t  \tNone", start.System.StartedCommands.Last());
        }

        [Fact]
        public void NoWindowOfTheSelectorGivesNoNode()
        {
            var start = new DriverStart { Selector = "<wnd app='calc.exe' />" };

            // When no window matches the request's selector, the result is null.
            Assert.Null(SystemX.StartInteractiveApplication(start));
        }
    }
}
