using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath;
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    [Collection("The driver's desktop")]
    public class DriverServiceTests
    {
        private readonly StandInUiNode _desktop = new StandInUiNode("desktop", null);
        private readonly StandInUiNode _window = new StandInUiNode("wnd", new Dictionary<string, string> { ["app"] = "notepad.exe", ["pid"] = "42" }, new Rectangle(100, 100, 400, 300));
        private readonly StandInUiNode _button = new StandInUiNode("ctrl", new Dictionary<string, string> { ["name"] = "OK", ["subsystem"] = "uia", ["disabled"] = "1" }, new Rectangle(150, 120, 40, 20));

        public DriverServiceTests()
        {
            _desktop.Add(_window.Add(_button));
        }

        private DriverService Service => new DriverService(new SelectorService(), null, () => _desktop);

        [Fact]
        public async Task AFoundNodeGivesItsAttributesPositionAndRelatives()
        {
            var service = RuntimeServiceResolver.Get<IDriverService>();
            IUiNodeX button;
            UiElement.DesktopNode = () => _desktop;
            try
            {
                button = await service.FindNodeAsync(new FindBySelectorRequest { Selector = "<wnd app='notepad.exe' /><ctrl name='OK' />" }, CancellationToken.None);
            }
            finally
            {
                UiElement.DesktopNode = null;
            }

            Assert.Equal("OK", service.GetAttribute<string>(button, UiNodeAttribute.Name));
            Assert.True(service.GetAttribute<bool>(button, UiNodeAttribute.Disabled));
            Assert.Throws<FormatException>(() => service.GetAttribute<int>(button, UiNodeAttribute.Name));
            Assert.Equal(0, service.GetValue<int>(button, UiNodeAttribute.Name));
            _button.Set("isRemoteElement", string.Empty);
            Assert.Equal(0, service.GetAttribute<int>(button, UiNodeAttribute.IsRemoteElement));
            Assert.Equal(0, await new DriverAsyncService().GetAttributeAsync<int>(button, UiNodeAttribute.IsRemoteElement));
            Assert.False(service.IsWeb(button));
            Assert.Equal(new Rectangle(150, 120, 40, 20), service.GetPosition(button));
            var window = service.GetParent(button);
            Assert.Equal(42, service.GetProcessId(window));
            Assert.True(service.AreEqual(window, service.GetTopParent(button)));
            Assert.False(service.AreEqual(window, button));
            var relative = await service.GetBulkPositionAsync(new[] { button }, absolute: false);
            Assert.Equal(new Rectangle(50, 20, 40, 20), relative[button]);
        }

        [Fact]
        public async Task TheSearchErrorNamesTheFirstTagThatNothingMatches()
        {
            var service = Service;

            var message = await service.GetSearchErrorMessageAsync("<wnd app='notepad.exe' /><ctrl name='Cancel' />");

            Assert.Contains("Cancel", message);
            Assert.Contains("notepad.exe", message);
            Assert.Null(await service.GetSearchErrorMessageAsync("<wnd app='notepad.exe' /><ctrl name='OK' />"));
            Assert.Null(await service.FindNodeAsync(new FindBySelectorRequest { Selector = "<wnd app='calc.exe' />" }, CancellationToken.None));
        }
    }
}
