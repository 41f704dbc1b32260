using UiPath.UIAutomationNext.Activities.Design.PlatformWeb;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class PlatformWebMessageTests
    {
        [Fact]
        public void MessagesNamedInEitherNamespaceMapToTheirNameAndBack()
        {
            // The shared editor messages carry the shared request type attribute; the channel must
            // still find their names.
            Assert.Equal("toggleRawEditor.event", RequestTypeCache.GetMessageType<ToggleRawEditorEvent>());
            Assert.Equal(typeof(ToggleRawEditorEvent), RequestTypeCache.GetType("toggleRawEditor.event"));
            Assert.Null(RequestTypeCache.GetMessageType<string>());
        }
    }
}
