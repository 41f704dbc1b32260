using System.Threading.Tasks;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.UIManager;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    /// <summary>
    /// The browser actions, done as ActivityActionService does them: its data holds the workflow
    /// runtime's activity, which Mono can't load.
    /// </summary>
    public class BrowserActionsTests
    {
        private const string PageScreen = "<desktop><wnd app='chrome.exe' bounds='0,0,1200,800'><html app='chrome.exe' url='https://start.example/' title='Start' bounds='0,80,1200,720'>"
            + "<webctrl tag='SPAN' id='total' text='41' bounds='10,90,50,20' /></html></wnd></desktop>";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from this screen, with
        /// the URL and browser data unchanged.
        /// </summary>
        private readonly DriverStart _start = new DriverStart(PageScreen);

        /// <summary>
        /// Built anew on each use, from the page node in the driver's tree.
        /// </summary>
        private IUiNodeX Tab => new UiNodeX(_start.Find("<html />"));

        [Fact]
        public async Task GoToUrlChangesTheTabsUrlAndBackReturnsToTheOneBefore()
        {
            var driver = RuntimeServiceResolver.Get<IDriverAsyncService>();
            Assert.True(RuntimeServiceResolver.Get<IDriverBrowserService>().IsBrowserLive(Tab));

            // The tab's URL must change before going back, so that GoBack has a page to return to.
            await Tab.AsDriver().GetBrowser().NavigateAsync("https://next.example/");
            Assert.Equal("https://next.example/", await driver.GetAttributeAsync<string>(Tab, UiNodeAttribute.Url));

            await Tab.AsDriver().GetBrowser().GoBackAsync();
            // Going back gives the URL the screen began with.
            Assert.Equal("https://start.example/", await driver.GetAttributeAsync<string>(Tab, UiNodeAttribute.Url));
        }

        [Fact]
        public async Task AnInjectedScriptReturnsItsResultFromTheElementsTextAndTheInput()
        {
            var total = new UiNodeX(_start.Find("<webctrl id='total' />"));

            // The element's text 41 plus the input 1 gives 42, which comes back as a string.
            var result = await total.AsDriver().InjectAndRunJSAsync("function (element, input) { return Number(element.text) + Number(input); }", "1", UiInjectJsExecutionWorld.MainWorld);

            Assert.Equal("42", result);
        }

        [Fact]
        public async Task TheBrowserDataSetOnThePageIsGivenBack()
        {
            // The assertion expects the string "null" before any data has been set.
            Assert.Equal("null", await Tab.AsDriver().ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.GetBrowserData, "null", false));

            await Tab.AsDriver().ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.SetBrowserData, "{\"cookies\":[]}", false);

            // Getting the data after setting it gives the same JSON back.
            Assert.Equal("{\"cookies\":[]}", await Tab.AsDriver().ExecuteBrowserDriverRequestAsync(UiBrowserDriverRequest.GetBrowserData, "null", false));
        }
    }
}
