using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class BrowserTabsTests
    {
        /// <summary>
        /// A node whose attributes the fake services below look up by the same names the service
        /// asks for.
        /// </summary>
        private class Tab : IUiNodeX
        {
            public Tab(string title, string url, string window, bool active, int index)
            {
                Attributes = new Dictionary<string, string>
                {
                    ["title"] = title,
                    ["url"] = url,
                    ["browserWindowId"] = window,
                    ["isTabActiveInWindow"] = active ? "true" : "false",
                    ["browserTabIndexInWindow"] = index.ToString(),
                };
            }

            public Dictionary<string, string> Attributes { get; }

            public bool AutoActivate { get; set; }
        }

        [Fact]
        public async Task TabsAreListedActiveOnesOfTheFocusedWindowFirstWithoutTheExtensionsOwnWindow()
        {
            var tabs = new[]
            {
                new Tab("Docs", "https://docs.example.com/a", "w2", false, 0),
                new Tab("Mail", "https://mail.example.com", "w1", true, 0),
                new Tab("UiPath Web Automation", "chrome-extension://x", "w1", false, 1),
                new Tab("News", "https://news.example.com", "w2", true, 1),
                new Tab("Shop", "https://shop.example.com", "w1", false, 2),
            };
            var browser = new HostApi<IDriverAsyncBrowserService>()
                .With("GetTabsAsync", _ => Task.FromResult(tabs.Cast<IUiNodeX>().ToArray()))
                .With("GetFocusedTabAsync", _ => Task.FromResult<IUiNodeX>(tabs[1]))
                .With("GetTabsAttributeAsync", args =>
                {
                    // args[0] holds the nodes and args[1] the attribute name. The values come back
                    // in node order.
                    var attribute = args[1].ToString();
                    return Task.FromResult(((IEnumerable<IUiNodeX>)args[0]).Select(t => ((Tab)t).Attributes[attribute]).ToArray());
                });
            var driver = new HostApi<IDriverAsyncService>()
                .With("SerializeNode", args => ((Tab)args[0]).Attributes["title"])
                .With("GetAttributeAsync", args => Task.FromResult(((Tab)args[0]).Attributes[args[1].ToString()]));
            var platform = new HostApi<IPlatformInfo>().With("get_IsBrowser", false);
            var service = new BrowserTabsService(driver.Object, browser.Object, platform.Object, null, new TaggedLoggerFactory());

            var listed = await service.GetTabsAsync();

            // Mail is active in the focused window w1, and News is active in w2. The inactive tabs
            // follow, w1's Shop before w2's Docs. The extension's own tab is left out.
            Assert.Equal(new[] { "Mail", "News", "Shop", "Docs" }, listed.Select(t => t.Title));
            // The domain is the URL's host without the scheme.
            Assert.Equal("mail.example.com", listed[0].Domain);
            Assert.Equal("Mail", listed[0].Id);
        }
    }
}
