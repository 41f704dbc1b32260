using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.Studio.Activities.Api.OnlineServices;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.DataSources;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Orchestrator.Rest;
using UiPath.UIAutomationNext.Services.UserData;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class ApplicationCardTests
    {
        [Fact]
        public async Task ConnectionsToPickAreReadFromOrchestratorSearchedByNameAndKeepTheStoredOne()
        {
            var listed = new[] { new UserDataConnection("1", "Mail login"), new UserDataConnection("2", "Shop") };
            var service = new Mock<IUserDataConnectionService>();
            service.Setup(s => s.GetConnectionsAsync(It.IsAny<CancellationToken>())).ReturnsAsync(listed);
            var factory = new Mock<IUserDataConnectionServiceFactory>();
            factory.Setup(f => f.CreateUserDataConnectionService(It.IsAny<OrchestratorContext>())).Returns(service.Object);
            var source = new UserConnectionDataSource(Mock.Of<IOrchestratorConfiguration>(), factory.Object);

            // A refresh with true reads the list from the service built for the Orchestrator
            // context.
            await source.RefreshConnectionsAsync(true, CancellationToken.None);
            Assert.Same(listed[1], source.GetConnection("2"));
            // An id that is not listed gives null rather than an error.
            Assert.Null(source.GetConnection("9"));

            // The connection the card stored, gone from Orchestrator's list, can still be picked.
            source.ExtraConnection = new UserDataConnection("9", "Old mail");
            // "MAIL" matches "Mail login" and "Old mail" regardless of case. The stored connection
            // comes after the listed ones.
            var mail = await source.GetDynamicDataSourceAsync("MAIL", 10, 0);
            Assert.Equal(new[] { "1", "9" }, mail.Items.Select(mail.GetId));
            Assert.Same(source.ExtraConnection, await source.FindSelection(new[] { "9" }));

            // Only the first page with no search reads the list again.
            await source.GetDynamicDataSourceAsync("shop", 10, 0);
            await source.RefreshConnectionsAsync(false, CancellationToken.None);
            await source.GetDynamicDataSourceAsync(string.Empty, 10, 0);
            // Two reads: the refresh with true, and the first page with an empty search. The
            // searched pages and the refresh with false reuse the list.
            service.Verify(s => s.GetConnectionsAsync(It.IsAny<CancellationToken>()), Times.Exactly(2));
            // The service is created once and reused on every later read.
            factory.Verify(f => f.CreateUserDataConnectionService(It.IsAny<OrchestratorContext>()), Times.Once);
        }

        [Fact]
        public async Task WithoutAnOrchestratorConfigurationTheConnectionsFailWithAMessageToShow()
        {
            // A missing configuration fails on refresh, not in the constructor.
            var source = new UserConnectionDataSource(null, Mock.Of<IUserDataConnectionServiceFactory>());

            await Assert.ThrowsAsync<OrchestratorNotConnectedException>(() => source.RefreshConnectionsAsync(true, CancellationToken.None));
        }

        [Fact]
        public void TheChromeExtensionLinksToItsDocumentationTopic()
        {
            Assert.EndsWith("/extension-for-chrome", ExtensionType.Chrome.GetDocumentationLink());
            // A type with no extension has no link.
            Assert.Null(ExtensionType.None.GetDocumentationLink());
        }
    }
}
