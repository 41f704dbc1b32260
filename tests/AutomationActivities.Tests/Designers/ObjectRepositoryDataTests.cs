using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    // The entries themselves carry workflow arguments in their signatures, which the test runner
    // cannot load; the variables they keep are tested on their own.
    public class ObjectRepositoryDataTests
    {
        [Fact]
        public void KeptVariablesComeBackWithTheirTypesAndReadableDefaults()
        {
            var count = ObjectRepositoryVariable.FromVariable(new VariableInfo("count", 5, typeof(int))).ToVariable();
            var title = ObjectRepositoryVariable.FromVariable(new VariableInfo("title", "Untitled", typeof(string))).ToVariable();
            var broken = new ObjectRepositoryVariable { Name = "broken", TypeName = "Int32", DefaultValue = "five" }.ToVariable();

            Assert.Equal(5, count.DefaultValue);
            Assert.Equal(typeof(int), count.Type);
            Assert.Equal("Untitled", title.DefaultValue);
            Assert.Equal(typeof(string), title.Type);
            Assert.Equal(typeof(int), broken.Type);
            Assert.Null(broken.DefaultValue);
        }
    }
}
