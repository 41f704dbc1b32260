using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class DriverApplicationServiceTests
    {
        private readonly StandInUiNode _desktop = new StandInUiNode("desktop", null);
        private readonly StandInUiNode _window = new StandInUiNode("wnd", new Dictionary<string, string> { ["app"] = "notepad.exe", ["title"] = "Untitled" }, new Rectangle(100, 100, 400, 300));
        private readonly StandInUiNode _button = new StandInUiNode("ctrl", new Dictionary<string, string> { ["name"] = "OK" }, new Rectangle(150, 120, 40, 20));

        public DriverApplicationServiceTests()
        {
            _desktop.Add(_window.Add(_button));
        }

        private DriverApplicationService Service => new DriverApplicationService(
            new DriverService(new SelectorService(), null, () => _desktop), null, new SelectorService(), null, null);

        [Fact]
        public async Task AnElementsApplicationIsItsWindowAsACardStoresIt()
        {
            var service = RuntimeServiceResolver.Get<IDriverApplicationService>();

            var app = (TargetAppModel)await service.CreateApplicationAsync(new UiNodeX(_button), CancellationToken.None);

            Assert.Equal("<wnd app='notepad.exe' title='Untitled' />", app.Selector);
            Assert.Equal("Untitled", app.Title);
            Assert.Equal(new Rectangle(100, 100, 400, 300), app.Area);
            Assert.Equal(NBrowserType.None, app.BrowserType);
            Assert.True(app.IsExactTitleEnabled);
        }

        [Fact]
        public async Task AnApplicationThatIsNotOpenAndMayNotBeOpenedIsNotFound()
        {
            var app = new TargetAppModel { Selector = "<wnd app='calc.exe' />", OpenMode = NAppOpenMode.NeverOpen, FilePath = "calc.exe" };

            Assert.Null(await Service.ActivateApplicationAsync(app, CancellationToken.None));
        }
    }
}
