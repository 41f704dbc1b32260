using UiPath.Driver.Shared.Exceptions;
using Xunit;

namespace AutomationActivities.Tests.Driver
{
    public class ExceptionToolsTests
    {
        [Fact]
        public void HResultExceptionCarriesTheDefaultMessageAndItsArgumentsAsJson()
        {
            // The cast is unchecked because the HRESULT's top bit is set, which makes it negative
            // as an int.
            var exception = ExceptionTools.FromHResult(unchecked((int)0x80004005), "node", 3);

            Assert.Equal(unchecked((int)0x80004005), exception.ErrorCode);
            Assert.Equal("Exception from HRESULT: 0x80004005", exception.Message);
            // The extra arguments are kept in order as a JSON array in HelpLink.
            Assert.Equal("[\"node\",3]", exception.HelpLink);
        }
    }
}
