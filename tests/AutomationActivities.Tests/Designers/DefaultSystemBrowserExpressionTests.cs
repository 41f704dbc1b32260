using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Enums;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class DefaultSystemBrowserExpressionTests
    {
        [Fact]
        public void TheDefaultBrowserExpressionReadsAsTheBrowserOfThisMachine()
        {
            // The hook is static and decides the machine's browser. It is replaced so the result
            // does not depend on the machine, and reset in finally for the tests that follow.
            DefaultSystemBrowser.GetSystemFileAssociationFunc = _ => "firefox.exe";
            try
            {
                Assert.True(DefaultSystemBrowserExpressionParser.TryGet("DefaultSystemBrowser.BrowserType", out var browser));
                Assert.Equal(NBrowserType.Firefox, browser);
                // Only the default browser expression parses; any other text fails and leaves the
                // result null.
                Assert.False(DefaultSystemBrowserExpressionParser.TryGet("NBrowserType.Chrome", out var other));
                Assert.Null(other);
            }
            finally
            {
                DefaultSystemBrowser.GetSystemFileAssociationFunc = null;
            }
        }
    }
}
