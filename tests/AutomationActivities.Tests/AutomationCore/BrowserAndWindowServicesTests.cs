using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Moq;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.UIManager;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class BrowserAndWindowServicesTests
    {
        [Fact]
        public async Task TheTabsAreThePagesOfTheDesktopWithTheirTitlesInOrder()
        {
            // The notepad window holds no page, so only the two chrome pages count as tabs, in the
            // order they stand in the tree.
            new DriverStart(@"<desktop><wnd app='notepad.exe' /><wnd app='chrome.exe'>
                <html app='chrome.exe' title='Mail' bounds='0,80,1200,700' /><html app='chrome.exe' title='News' bounds='0,80,1200,700' /></wnd></desktop>");
            var service = RuntimeServiceResolver.Get<IDriverAsyncBrowserService>();

            var tabs = await service.GetTabsAsync();

            Assert.Equal(new[] { "Mail", "News" }, await service.GetTabsAttributeAsync<string>(tabs, UiNodeAttribute.Title));
        }

        [Fact]
        public async Task AScreenshotIsTakenOfTheElementsAreaAndNoneOfAnElementWithoutOne()
        {
            var start = new DriverStart();
            // An empty rectangle gives this button no area, so no screenshot is expected of it.
            var hidden = start.AddButton("Hidden", Rectangle.Empty);
            var images = new Mock<IImageService>();
            // Only the window's exact bounds get a bitmap; any other rectangle gets Moq's default
            // of null.
            images.Setup(i => i.GetScreenshot(start.Window.Bounds)).Returns(() => new Bitmap(2, 2));
            var service = new NodeScreenshotService(RuntimeServiceResolver.Get<IDriverAsyncService>(), images.Object);

            var screenshot = await service.GetScreenshotBase64Async(new UiNodeX(start.Window));

            // The 2 by 2 bitmap, encoded as base64 and decoded again, keeps its size.
            Assert.Equal(new Size(2, 2), Image.FromStream(new System.IO.MemoryStream(Convert.FromBase64String(screenshot))).Size);
            Assert.Null(await service.GetScreenshotBase64Async(new UiNodeX(hidden)));
        }

        [Fact]
        public async Task AScriptThePageDoesNotHoldIsLoadedOnceAndThenRun()
        {
            var requests = new List<string>();
            var node = new Mock<UiNode>();
            // Every driver request is recorded as its name and JSON, so the order and content of
            // the calls can be checked.
            node.Setup(n => n.ExecuteBrowserDriverRequest(It.IsAny<UiBrowserDriverRequest>(), It.IsAny<string>(), It.IsAny<bool>()))
                .Returns((UiBrowserDriverRequest request, string json, bool _) =>
                {
                    requests.Add(request + " " + json);
                    // Until a LoadScript has been seen, ExecuteScript gets RetCode 1. After it,
                    // ExecuteScript gets RetCode 2 with ResponseJson 42.
                    return request == UiBrowserDriverRequest.LoadScript ? "{\"Success\":true}"
                        : requests.Any(r => r.StartsWith("LoadScript")) ? "{\"RetCode\":2,\"ResponseJson\":\"42\"}" : "{\"RetCode\":1}";
                });
            var service = new DriverCachedJsExecutorService();
            // Registering only keeps the script under a key; nothing is sent to the page until
            // ExecuteAsync.
            var key = service.RegisterScript("return inputJson;", "echo");

            var answer = await service.ExecuteAsync(new UiNodeX(node.Object), key, "42", UiInjectJsExecutionWorld.MainWorld);

            Assert.Equal("42", answer);
            // The first run gets RetCode 1, which leads to one load and then a second run.
            Assert.Equal(new[] { "ExecuteScript", "LoadScript", "ExecuteScript" }, requests.Select(r => r.Split(' ')[0]));
            // The load request carries the registered script text.
            Assert.Contains("return inputJson;", requests[1]);
        }

        /// <summary>
        /// As Keyboard Shortcuts without a target reaches the element (ActivityActionService's
        /// SendKeyboardShortcutsAsync, whose data holds the workflow runtime's Activity, which does
        /// not load under Mono): the focused one, then each shortcut typed into it on its own.
        /// </summary>
        [Fact]
        public void AfterAClickTheFocusedElementTakesTheKeyboardShortcutsOneAfterAnother()
        {
            var start = new DriverStart();
            var editor = DriverStart.Add(start.Window, "<ctrl role='editable text' text='old query' bounds='110,150,780,500' />");
            var driver = RuntimeServiceResolver.Get<IDriverService>();
            // Nothing is focused before the click.
            Assert.Null(driver.GetFocusedNode());

            // A click 10,10 inside the editor gives it the focus.
            editor.Click(10, 10, default, default, default, default, 0, default);
            var focused = driver.GetFocusedNode().AsDriver();
            // Each shortcut is typed on its own: ctrl held around a, then del. Together they leave
            // the editor empty.
            foreach (var shortcut in new[] { "[d(ctrl)]a[u(ctrl)]", "[k(del)]" })
            {
                focused.WriteText(shortcut, default, true);
            }

            Assert.Equal(string.Empty, editor.Text);
            // The focused window is the one that holds the editor.
            Assert.Same(start.Window, driver.GetFocusedWindow().AsDriver());
        }

        [Fact]
        public void TheBrowsersActiveDialogIsTheModalWindowOfItsApplication()
        {
            // The modal window belongs to notepad and not to chrome, so at first the page has no
            // active dialog.
            var start = new DriverStart("<desktop><html app='chrome.exe' title='Mail' /><wnd app='notepad.exe' title='Save as' modal='1' /></desktop>");
            var service = RuntimeServiceResolver.Get<IDriverBrowserService>();
            var page = new UiNodeX(start.Window);
            Assert.Null(service.GetBrowserActiveDialog(page));

            // A modal window of chrome's own application, added later, is what the browser service
            // must return.
            var dialog = DriverStart.Add(start.Desktop, "<wnd app='chrome.exe' title='Leave site?' modal='1' />");

            Assert.Same(dialog, service.GetBrowserActiveDialog(page).AsDriver());
        }

        [Fact]
        public void AWindowWithoutAHandleHasTheAreaWhereTheDriverPlacesIt()
        {
            var start = new DriverStart();
            var service = RuntimeServiceResolver.Get<IWindowAreaService>();

            // The node area 150,150,10,10 lies inside the window, yet the service returns the
            // window's full bounds, 100,100,800,600.
            Assert.Equal(new Rectangle(100, 100, 800, 600), service.GetWindowArea(new WindowAreaRequest { Node = new UiNodeX(start.Window), NodeArea = new Rectangle(150, 150, 10, 10) }));
        }
    }
}
