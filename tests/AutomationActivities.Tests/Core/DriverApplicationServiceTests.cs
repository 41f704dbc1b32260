using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class DriverApplicationServiceTests
    {
        private readonly DriverStart _start = new DriverStart(
            "<desktop><wnd app='notepad.exe' title='Untitled' bounds='100,100,400,300'><ctrl name='OK' bounds='150,120,40,20' /></wnd></desktop>");

        private static IDriverApplicationService Service => RuntimeServiceResolver.Get<IDriverApplicationService>();

        [Fact]
        public async Task AnElementsApplicationIsItsWindowAsACardStoresIt()
        {
            // An element's application is its top window. The selector is built from app and
            // title, and the area comes from the window's bounds.
            var app = (TargetAppModel)await Service.CreateApplicationAsync(new UiNodeX(_start.Find("<ctrl name='OK' />")), CancellationToken.None);

            // Only app and title go into the selector, while the bounds are kept as Area.
            Assert.Equal("<wnd app='notepad.exe' title='Untitled' />", app.Selector);
            Assert.Equal("Untitled", app.Title);
            Assert.Equal(new Rectangle(100, 100, 400, 300), app.Area);
            Assert.Equal(NBrowserType.None, app.BrowserType);
            Assert.True(app.IsExactTitleEnabled);
        }

        [Fact]
        public async Task AnApplicationThatIsNotOpenAndMayNotBeOpenedIsNotFound()
        {
            // calc has no window on this screen, and NeverOpen forbids starting it, so the result
            // is null.
            var app = new TargetAppModel { Selector = "<wnd app='calc.exe' />", OpenMode = NAppOpenMode.NeverOpen, FilePath = "calc.exe" };

            Assert.Null(await Service.ActivateApplicationAsync(app, CancellationToken.None));
        }

        [Fact]
        public async Task ABrowserCardThatFindsNoPageOpensItsBrowserAtTheUrl()
        {
            // The screen holds no html page at first. OpenIfNotOpen opens Edge at the URL, and the
            // page returned is the single html element the screen then holds.
            var app = new TargetAppModel { Selector = "<html app='msedge.exe' />", BrowserType = NBrowserType.Edge, Url = "https://example.com/orders", OpenMode = NAppOpenMode.OpenIfNotOpen };

            var page = await Service.ActivateApplicationAsync(app, CancellationToken.None);

            Assert.Equal("https://example.com/orders", RuntimeServiceResolver.Get<IDriverService>().GetAttribute<string>(page, UiNodeAttribute.Url));
            Assert.Same(_start.Find("<html app='msedge.exe' />"), page.AsDriver());
        }
    }
}
