using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    /// <summary>
    /// One desktop per test, because xUnit makes a new instance of the class for each test.
    /// </summary>
    public class DriverServiceTests
    {
        /// <summary>
        /// The window starts at (100, 100) and the button at (150, 120), so the button's relative
        /// position is (50, 20).
        /// </summary>
        private readonly DriverStart _start = new DriverStart(
            "<desktop><wnd app='notepad.exe' pid='42' bounds='100,100,400,300'><ctrl name='OK' subsystem='uia' disabled='1' bounds='150,120,40,20' /></wnd></desktop>");

        private static IDriverService Service => RuntimeServiceResolver.Get<IDriverService>();

        [Fact]
        public async Task AFoundNodeGivesItsAttributesPositionAndRelatives()
        {
            var service = Service;

            var button = await service.FindNodeAsync(new FindBySelectorRequest { Selector = "<wnd app='notepad.exe' /><ctrl name='OK' />" }, CancellationToken.None);

            Assert.Equal("OK", service.GetAttribute<string>(button, UiNodeAttribute.Name));
            Assert.True(service.GetAttribute<bool>(button, UiNodeAttribute.Disabled));
            // GetAttribute throws when the text does not convert to the asked type. GetValue
            // answers the type's default instead.
            Assert.Throws<FormatException>(() => service.GetAttribute<int>(button, UiNodeAttribute.Name));
            Assert.Equal(0, service.GetValue<int>(button, UiNodeAttribute.Name));
            // The attribute is changed after the node was found, so the next reads must see the
            // current value. An empty value reads as 0 rather than throwing.
            _start.Find("<ctrl name='OK' />").Set("isRemoteElement", string.Empty);
            Assert.Equal(0, service.GetAttribute<int>(button, UiNodeAttribute.IsRemoteElement));
            Assert.Equal(0, await RuntimeServiceResolver.Get<IDriverAsyncService>().GetAttributeAsync<int>(button, UiNodeAttribute.IsRemoteElement));
            Assert.False(service.IsWeb(button));
            Assert.Equal(new Rectangle(150, 120, 40, 20), service.GetPosition(button));
            var window = service.GetParent(button);
            Assert.Equal(42, service.GetProcessId(window));
            // The button's parent is the window, which is also its top parent.
            Assert.True(service.AreEqual(window, service.GetTopParent(button)));
            Assert.False(service.AreEqual(window, button));
            var relative = await service.GetBulkPositionAsync(new[] { button }, absolute: false);
            // (150 - 100, 120 - 100) = (50, 20).
            Assert.Equal(new Rectangle(50, 20, 40, 20), relative[button]);
        }

        [Fact]
        public async Task TheSearchErrorNamesTheFirstTagThatNothingMatches()
        {
            var service = Service;

            // The message must name the tag that fails, Cancel, and the part that did match,
            // notepad.exe.
            var message = await service.GetSearchErrorMessageAsync("<wnd app='notepad.exe' /><ctrl name='Cancel' />");

            Assert.Contains("Cancel", message);
            Assert.Contains("notepad.exe", message);
            Assert.Null(await service.GetSearchErrorMessageAsync("<wnd app='notepad.exe' /><ctrl name='OK' />"));
            Assert.Null(await service.FindNodeAsync(new FindBySelectorRequest { Selector = "<wnd app='calc.exe' />" }, CancellationToken.None));
        }

        [Fact]
        public async Task ASearchFromTheDesktopLeavesItsTimeoutOffTheDriversDesktop()
        {
            // The 30000 ms timeout belongs to this request only. It must not be written onto the
            // shared desktop, which another search would then inherit.
            await RuntimeServiceResolver.Get<IDriverAsyncService>().FindNodeAsync(new FindBySelectorRequest { Selector = "<wnd app='notepad.exe' />", Timeout = 30000 }, CancellationToken.None);

            Assert.Equal(0, _start.Desktop.timeout);
        }
    }
}
