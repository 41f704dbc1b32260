using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class HostServicesTests
    {
        [Fact]
        public void APageAddressGivesTheDomainItIsRegisteredUnder()
        {
            var parser = RuntimeServiceResolver.Get<IDomainParserService>();

            // The host is lower-cased and its subdomains are dropped. A two-label public suffix
            // such as co.uk is kept whole with the label before it. Scheme, port, path and query
            // are ignored.
            Assert.Equal("example.com", parser.GetRegistrableDomain("https://mail.eu.Example.com/inbox?id=1"));
            Assert.Equal("example.co.uk", parser.GetRegistrableDomain("shop.example.co.uk/cart"));
            Assert.Equal("example.io", parser.GetRegistrableDomain("www.example.io:8080"));
            // An IP address or a single-label host comes back unchanged.
            Assert.Equal("10.0.0.5", parser.GetRegistrableDomain("http://10.0.0.5/admin"));
            Assert.Equal("localhost", parser.GetRegistrableDomain("localhost"));
            // Blank input gives null, not an empty string.
            Assert.Null(parser.GetRegistrableDomain(" "));
        }

        [Fact]
        public void ALocalPageGivesItsFileNameAndAWebPageItsDomain()
        {
            var parser = RuntimeServiceResolver.Get<IDomainParserService>();

            // A file address gives only its file name. Any other address gives its registrable
            // domain, as above.
            Assert.Equal("report.html", parser.GetRegistrableDomainOrLocalFile("file:///C:/pages/report.html"));
            Assert.Equal("example.com", parser.GetRegistrableDomainOrLocalFile("https://docs.example.com/a.html"));
        }

        [Fact]
        public void DesktopInputMethodsNeedWindowsWhileSimulatedInputWorksEverywhere()
        {
            var modes = RuntimeServiceResolver.Get<IInteractionModeService>();
            var onWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

            // Hardware events and window messages are expected exactly when the tests run on
            // Windows. The simulated and debugger modes must be available on every platform.
            Assert.Equal(onWindows, modes.IsAvailable(NInteractionMode.HardwareEvents));
            Assert.Equal(onWindows, modes.IsAvailable(NChildInteractionMode.SimulateOrWindowMessages));
            Assert.True(modes.IsAvailable(NInteractionMode.Simulate));
            Assert.True(modes.IsAvailable(NInteractionMode.Debugger));
            Assert.True(modes.IsAvailable(NChildInteractionMode.Simulate));
        }
    }
}
