using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Design.Client.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Client.Models;
using UiPath.UIAutomationNext.Activities.Design.Services;
using TargetAnchorableDto = UiPath.UIAutomationNext.API.Models.TargetAnchorableDto;
using TargetAppDto = UiPath.UIAutomationNext.API.Models.TargetAppDto;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.ExtractData;
using Xunit;

namespace AutomationActivities.Tests.Design
{
    public class DesignDataExtractionServiceTests
    {
        /// <summary>
        /// The only node the driver mock finds. The extraction mock answers only for this node with
        /// this exact metadata.
        /// </summary>
        private readonly IUiNodeX _table = new Mock<IUiNodeX>().Object;
        /// <summary>
        /// The last selector the driver was asked for, which is checked to hold the app selector
        /// first.
        /// </summary>
        private string _searched;

        private DesignDataExtractionService CreateService()
        {
            var extraction = new Mock<IDataExtractionService>();
            // Three rows are filled, so the request's limit of 2 has to cut one off.
            extraction.Setup(e => e.ExtractPageDataAsync(_table, It.IsAny<DataTable>(), "<extract><column name='Name' /></extract>", It.IsAny<TimeoutToken>()))
                .Returns((IUiNodeX _, DataTable page, string _, TimeoutToken _) =>
                {
                    page.Columns.Add("Name");
                    foreach (var name in new[] { "a", "b", "c" })
                        page.Rows.Add(name);
                    return Task.FromResult(true);
                });
            var driver = new Mock<IDriverAsyncService>();
            driver.Setup(d => d.FindNodeAsync(It.IsAny<FindBySelectorRequest>(), It.IsAny<CancellationToken>()))
                .Returns((FindBySelectorRequest r, CancellationToken _) =>
                {
                    _searched = r.Selector;
                    // Only a selector ending in the table tag finds a node. Anything else returns
                    // null, which is the not-found case.
                    return Task.FromResult(r.Selector.EndsWith("<webctrl tag='table' />") ? _table : null);
                });
            return new DesignDataExtractionService(null, extraction.Object, () => driver.Object);
        }

        /// <summary>
        /// LimitType.Max with MaxResults 2. A null metadata means no columns have been picked.
        /// </summary>
        private static ExtractDataRequest Request(string tableSelector, string metadata) => new ExtractDataRequest
        {
            TargetApp = new TargetAppDto { Selector = "<html app='chrome.exe' />", Url = "https://shop.example.com" },
            InvalidTargetMessage = "The table is not there.",
            Configs = new[]
            {
                new ExtractDataConfiguration
                {
                    TableTarget = new TargetAnchorableDto { Selector = tableSelector },
                    EditMetadata = metadata,
                    EditSettings = "{\"Formats\":[]}",
                    LimitType = LimitType.Max,
                    MaxResults = 2,
                },
            },
        };

        [Fact]
        public async Task AConfiguredTableIsFoundInItsApplicationAndExtractedUpToItsLimit()
        {
            var callback = new Mock<IProgressCallback>();
            callback.Setup(c => c.NotifyExtractionStarted(It.IsAny<IUiNodeX>())).Returns(Task.CompletedTask);
            callback.Setup(c => c.NotifyExtractionStopped()).Returns(Task.CompletedTask);

            var response = await CreateService().ExtractDataAsync(Request("<webctrl tag='table' />", "<extract><column name='Name' /></extract>"), callback.Object, CancellationToken.None);

            // The application selector and the table selector are joined in that order before the
            // search.
            Assert.Equal("<html app='chrome.exe' /><webctrl tag='table' />", _searched);
            // Of rows a, b and c, the limit of 2 keeps a and b.
            Assert.Equal(new[] { "a", "b" }, response.DataTable.Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(ExtractType.Extract, response.ExtractionType);
            Assert.Equal("https://shop.example.com", response.Url);
            Assert.Equal(2, response.LimitCount);
            // Started gets the found table node, and Stopped follows it.
            callback.Verify(c => c.NotifyExtractionStarted(_table));
            callback.Verify(c => c.NotifyExtractionStopped());
        }

        [Fact]
        public async Task ColumnsToPickNeedTheWizardAndATableNotFoundIsRefused()
        {
            var service = CreateService();
            var callback = new Mock<IProgressCallback>().Object;

            // With no metadata the request is refused outright.
            await Assert.ThrowsAsync<NotSupportedException>(() => service.ExtractDataAsync(Request("<webctrl tag='table' />", null), callback, CancellationToken.None));
            var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => service.ExtractDataAsync(Request("<webctrl tag='list' />", "<extract />"), callback, CancellationToken.None));
            // The not-found message is the request's InvalidTargetMessage.
            Assert.Equal("The table is not there.", refused.Message);
            Assert.Equal("<html app='chrome.exe' /><webctrl tag='list' />", _searched);
        }
    }
}
