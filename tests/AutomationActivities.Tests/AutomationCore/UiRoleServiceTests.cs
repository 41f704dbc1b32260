using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class UiRoleServiceTests
    {
        [Fact]
        public async Task AWebElementIsTypedByItsTagAndTypeAndOneThatItsTechnologysRulesLeaveUntypedByItsCommonRole()
        {
            // The web element is typed by its tag INPUT and type checkbox. The Java control is
            // typed by its common role, push button.
            var start = new DriverStart(@"<desktop><wnd app='app.exe'>
                <webctrl subsystem='webctrl' tag='INPUT' type='checkbox' /><ctrl subsystem='java' role='push button' aastate='enabled' /></wnd></desktop>");
            var service = RuntimeServiceResolver.Get<IUiRoleService>();

            // Find takes a selector naming only some attributes, and Single then needs exactly one
            // element to match.
            Assert.Equal(UIElementType.CheckBox, await service.GetElementTypeAsync(new UiNodeX(start.Find("<webctrl type='checkbox' />"))));
            Assert.Equal(UIElementType.Button, await service.GetElementTypeAsync(new UiNodeX(start.Find("<ctrl role='push button' />"))));
        }
    }
}
