using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class ApplicationScrapeProviderTests
    {
        [Fact]
        public async Task ATargetWithoutPositionIsSearchedFromItsParent()
        {
            // target has no GetPositionSlim setup, so the loose mock returns an empty rectangle:
            // it has no position.
            var target = new Mock<IUiNodeX>().Object;
            var parent = new Mock<IUiNodeX>().Object;
            var child = new Mock<IUiNodeX>().Object;
            var selection = new Mock<ISelectionService>();
            selection.Setup(s => s.GetParent(target)).Returns(parent);
            selection.Setup(s => s.GetUIElementType(parent)).Returns(UIElementType.Element);
            selection.Setup(s => s.GetPositionSlim(parent)).Returns(new Rectangle(10, 10, 200, 40));
            selection.Setup(s => s.GetPositionSlim(child)).Returns(new Rectangle(20, 20, 50, 20));
            selection.Setup(s => s.GetDescendantsAsync(parent, "<ctrl />", It.IsAny<CancellationToken>()))
                .ReturnsAsync(new[] { child });
            var provider = new ApplicationScrapeProvider(new Mock<IApplicationCache>().Object, null, selection.Object, default, null);

            // A parentLevel of 1 moves the search one level up, to parent, which is an Element
            // with a position. Its descendants are then matched against the partial selector.
            var found = await provider.GetNodesByPartialSelectorAsync(target, 1, new[] { "<ctrl />" }, new TimeoutToken(1000, CancellationToken.None));

            Assert.Same(child, found.Single().UiNodeX);
        }
    }
}
