using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Xunit;

namespace AutomationActivities.Tests.RuntimeAnalyze
{
    public class PopupInformationServiceTests
    {
        [Fact]
        public async Task PopupDataHoldsItsVisibleButtonsAndItsImageOnlyWhenAsked()
        {
            var popup = Mock.Of<IUiNodeX>();
            var ok = Mock.Of<IUiNodeX>();
            var hidden = Mock.Of<IUiNodeX>();
            var label = Mock.Of<IUiNodeX>();
            var driver = new Mock<IDriverService>();
            // Every node except hidden counts as visible.
            driver.Setup(d => d.IsVisible(It.IsAny<IUiNodeX>())).Returns<IUiNodeX>(n => n != hidden);
            var driverAsync = new Mock<IDriverAsyncService>();
            driverAsync.Setup(d => d.IsValidAsync(popup)).ReturnsAsync(true);
            driverAsync.Setup(d => d.GetAttributeAsync<string>(popup, UiNodeAttribute.UiSystemName)).ReturnsAsync("uia");
            driverAsync.Setup(d => d.GetDescendantsAsync(popup, "<ctrl />", 0, It.IsAny<CancellationToken>())).ReturnsAsync(new[] { ok, hidden, label });
            // Only ok has text and a position, so it is the only node a target could be built
            // from.
            driverAsync.Setup(d => d.GetTextAsync(It.IsAny<IEnumerable<IUiNodeX>>(), GetTextMethod.Default, It.IsAny<CancellationToken>()))
                .ReturnsAsync(new Dictionary<IUiNodeX, string> { [ok] = "OK" });
            driverAsync.Setup(d => d.GetPositionAsync(It.IsAny<IEnumerable<IUiNodeX>>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(new Dictionary<IUiNodeX, Rectangle> { [ok] = new Rectangle(10, 20, 30, 40) });
            driverAsync.Setup(d => d.GetSelectorSafeAsync(ok)).ReturnsAsync("<ctrl name='OK' />");
            var roles = new Mock<IUiRoleService>();
            // The label is Text and every other node a Button. Only visible buttons become
            // targets, which leaves ok alone.
            roles.Setup(r => r.GetElementTypeAsync(It.IsAny<IUiNodeX>())).ReturnsAsync<IUiNodeX, IUiRoleService, UIElementType>(n => n == label ? UIElementType.Text : UIElementType.Button);
            var screenshots = new Mock<INodeScreenshotService>();
            screenshots.Setup(s => s.GetScreenshotBase64Async(popup)).ReturnsAsync("image");
            var capture = new CaptureElementsService(null, driver.Object, null, null, screenshots.Object, null, roles.Object, null, null, null, driverAsync.Object, null);
            var service = new PopupInformationService(screenshots.Object, capture, driver.Object, driverAsync.Object);

            var withImage = await service.CollectPopupDataAsync(popup, true, CancellationToken.None);
            var withoutImage = await service.CollectPopupDataAsync(popup, false, CancellationToken.None);

            var button = Assert.Single(withImage.Targets);
            Assert.Same(ok, button.Node);
            // Text and selector come from the driver. The rectangle (10, 20, 30, 40) becomes the
            // design-time rectangle, so X is 10 and Height is 40.
            Assert.Equal(("OK", "<ctrl name='OK' />", 10, 40), (button.Target.Text, button.Target.Selector, button.Target.DesignTimeRectangle.X, button.Target.DesignTimeRectangle.Height));
            Assert.Equal("image", withImage.Image);
            // The screenshot is taken only when the flag asks for it.
            Assert.Null(withoutImage.Image);
            // Hidden is invisible and was never set up as valid, so no popup data is returned for
            // it.
            Assert.Null(await service.CollectPopupDataAsync(hidden, true, CancellationToken.None));
        }
    }
}
