using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.DataSources;
using UiPath.UIAutomationNext.Contracts;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class BrowserTabsDataSourceTests
    {
        [Fact]
        public async Task TabsToPickAreReadOnADefaultLoadThenSearchedByTitleOrDomainAndPaged()
        {
            var tabs = new[]
            {
                new BrowserTabInfo("Mail", "mail.example.com", null, "1"),
                new BrowserTabInfo("Docs", "docs.example.com", null, "2"),
                new BrowserTabInfo("Inbox", "mail.example.com", null, "3"),
            };
            var reads = 0;
            // reads counts every call to the browser service, so the assertions can tell a fresh
            // load from a reused list.
            var browser = new HostApi<IBrowserTabsService>().With("GetTabsAsync", _ => { reads++; return Task.FromResult(tabs); });
            var studio = new HostApi<IPlatformInfo>().With("get_DesignEnvironment", DesignEnvironment.Studio);
            // The tab that the activity already names is listed under the browser's own entry when
            // their titles match.
            var source = new TabsDynamicDataSource(browser.Object, studio.Object) { ExtraTab = new BrowserTabInfo("DOCS", "old.example.com", null, "9") };

            var all = await source.GetDynamicDataSourceAsync(string.Empty, 10, 0);
            Assert.Equal(new[] { "1", "2", "3" }, all.Items.Select(all.GetId));
            // "DOCS" matches "Docs" regardless of case. The extra tab is replaced by the listed
            // one, so it takes id 2 and is not listed twice.
            Assert.Equal("2", source.ExtraTab.Id);

            // "MAIL.example" matches the domains of Mail and Inbox. A page of size 1 starting at 1
            // holds only the second match.
            var mail = await source.GetDynamicDataSourceAsync("MAIL.example", 1, 1);
            Assert.Equal(new[] { "Inbox" }, mail.Items.Select(mail.GetLabel));
            // The search reuses the list of the default load instead of reading the browser again.
            Assert.Equal(1, reads);
            Assert.Same(tabs[2], await source.FindSelection(new[] { "3" }));

            // A coded workflow first offers only its own tab, without asking the browser.
            var coded = new HostApi<IPlatformInfo>().With("get_DesignEnvironment", DesignEnvironment.Coded);
            var codedSource = new TabsDynamicDataSource(browser.Object, coded.Object) { ExtraTab = new BrowserTabInfo("Cart", "shop.example.com", null, "7") };
            var first = await codedSource.GetDynamicDataSourceAsync(null, 10, 0);
            Assert.Equal(new[] { "7" }, first.Items.Select(first.GetId));
            Assert.Equal(1, reads);

            var none = new HostApi<IBrowserTabsService>().With("GetTabsAsync", _ => Task.FromResult(new BrowserTabInfo[0]));
            var empty = new TabsDynamicDataSource(none.Object, studio.Object);
            var told = false;
            empty.NoBrowserTabsLoaded += (_, _) => told = true;
            // "x" is a search, so finding no tabs raises nothing.
            await empty.GetDynamicDataSourceAsync("x", 10, 0);
            Assert.False(told);
            // A blank search counts as a default load, so an empty result raises
            // NoBrowserTabsLoaded.
            await empty.GetDynamicDataSourceAsync(" ", 10, 0);
            Assert.True(told);
        }
    }
}
