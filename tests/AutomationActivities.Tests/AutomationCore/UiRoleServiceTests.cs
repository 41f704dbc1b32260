using System.Collections.Generic;
using System.Threading.Tasks;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class UiRoleServiceTests
    {
        [Fact]
        public async Task AWebElementIsTypedByItsTagAndTypeAndOneThatItsTechnologysRulesLeaveUntypedByItsCommonRole()
        {
            var service = new UiRoleService(new DriverAsyncService());
            var checkBox = new StandInUiNode("webctrl", new Dictionary<string, string> { ["subsystem"] = "webctrl", ["tag"] = "INPUT", ["type"] = "checkbox" });
            var button = new StandInUiNode("ctrl", new Dictionary<string, string> { ["subsystem"] = "java", ["role"] = "push button", ["aastate"] = "enabled" });

            Assert.Equal(UIElementType.CheckBox, await service.GetElementTypeAsync(new UiNodeX(checkBox)));
            Assert.Equal(UIElementType.Button, await service.GetElementTypeAsync(new UiNodeX(button)));
        }
    }
}
